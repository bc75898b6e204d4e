/*
 * Shows the timestamp of the oldest backup set in a disabled list view, converting the value from
 * the interop record into local time text.
 */
using System;
using System.Collections;

using System.Windows.Controls;

namespace BOT
{
    /// <summary>
    /// Interaction logic for BackupSetList.xaml
    /// </summary>
    public partial class BackupSetList : UserControl
    {
        ArrayList arrayBackUpset = new ArrayList(); 
        public BackupSetList()
        {
            InitializeComponent();
        }
        public void SetBackupSet(BOTEngineWrapper.OldestRBackupSetInfo_Interop oldestBackupSet)
        {
            lvBackupSet.IsEnabled = false;
            string strItem = Utils.GetLocalTimeStamp((Int64)oldestBackupSet.backupSetTimeStamp);
            // Inserting at index 0 puts the entry from each later call at the top of the list.
            lvBackupSet.Items.Insert(0, strItem);
        }
    }
}
