using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Valletra.WPF.Windows.Interop;

namespace BOT
{
    /// <summary>
    /// A list of folder paths; folders are added by browsing and removed by selection.
    /// </summary>
    public partial class FolderList : UserControl
    {
        Window parentWindow;
        /// <summary>
        /// Title of the browse dialog; the exclude list uses its own.
        /// </summary>
        string strBrowseTitleKey = "strSelectFolder";

        public FolderList()
        {
            InitializeComponent();
        }

        public void SetParentWindw(Window parent)
        {
            parentWindow = parent;
        }

        public void SetExcludeList()
        {
            strBrowseTitleKey = "strFFBakStep1_Exclude";
        }

        /// <summary>
        /// Replaces the list; null and empty entries, which project arrays may hold, are skipped.
        /// </summary>
        public void InsertFiles(string[] files)
        {
            lstFiles.Items.Clear();
            AppendFiles(files);
        }

        public void AppendFiles(string[] files)
        {
            if (files == null)
                return;
            foreach (string file in files)
            {
                if (!string.IsNullOrEmpty(file) && !lstFiles.Items.Contains(file))
                {
                    lstFiles.Items.Add(file);
                }
            }
        }

        public void RemoveFiles(string[] files)
        {
            foreach (string file in files)
            {
                lstFiles.Items.Remove(file);
            }
        }

        public void GetFiles(ref string[] files)
        {
            files = new string[lstFiles.Items.Count];
            lstFiles.Items.CopyTo(files, 0);
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            string nameSelectedFolder = "";
            string userSelectedFolder = Win32.SelectFolder(TryFindResource(strBrowseTitleKey) as String, out nameSelectedFolder, parentWindow, true);
            // An empty string means the dialog was cancelled.
            if (userSelectedFolder == "")
                return;
            AppendFiles(new string[] { userSelectedFolder });
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            ArrayList selected = new ArrayList(lstFiles.SelectedItems);
            foreach (object item in selected)
            {
                lstFiles.Items.Remove(item);
            }
        }
    }
}
