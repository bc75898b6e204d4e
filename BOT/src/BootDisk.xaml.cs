/*
 * Dialog where the user picks a writable optical drive and starts boot-disc creation through
 * BootDiscAction. The constructor stores itself in the static s_bootDisk, which BootDiscAction
 * uses to update txtInfo and progressBar, read bCancel and set bFinish and bFailed. A later
 * instance replaces that reference. OnClosing treats the close three ways: before starting, while
 * burning, and after the end, told apart by btnOK.IsEnabled and bFinish.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using BOTEngineWrapper;
using System.ComponentModel;
using System.Windows.Threading;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
///////
//该类的主要功能是启动Boot Disk对话框
//////
namespace BOT
{
    /// <summary>
    /// BootDisk.xaml的逻辑处理
    /// </summary>
    public partial class BootDisk : Window
    {
        private BootDiscAction actionProgress;
        public static BootDisk s_bootDisk;
        public bool bCancel;
        public bool bFinish;
        public bool bFailed;

        public BootDisk()
        {
            this.InitializeComponent();

            string strTitle = this.TryFindResource("strBootDisksTitle") as string;
            if (!string.IsNullOrEmpty(strTitle))
            {
                this.Title = strTitle;
                    
            };

            this.txtInfo.Text = "";
            this.progressBar.Visibility = Visibility.Hidden;
            // Set before actionProgress is created, because every callback reaches this window
            // only through this static.
            BootDisk.s_bootDisk = this;
            //获取可写驱动器列表
            ArrayList arModels = Utils.GetWritableOpticalDriveList();
            this.cmbDriver.Items.Clear();
            // With no writable drive the combo box stays empty and nothing is selected.
            if (arModels.Count > 0)
            {
                foreach (string s in arModels)
                {
                    this.cmbDriver.Items.Add(s);
                }
                cmbDriver.SelectedIndex = 0;
            }

            actionProgress = new BootDiscAction(this);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            string strVolume = Utils.GetDriveLetterFromOpticalDriveDescription((string)cmbDriver.SelectedItem);

            // An empty string means no drive letter was found, and nothing starts.
            if ("" != strVolume)
            {
                RunTasksManager.isTaskRunning = true;
                if (actionProgress.SetupBootDiskCallBack(strVolume, new Config().GetLang()))
                {
                    // A disabled OK button marks the burning phase for OnClosing.
                    btnOK.IsEnabled = false;
                }
                else
                {
                    //启动失败
                    ErrorWindow.ErrorBox(ErrorArray.TheOnly.GetResourceKey(BOTError.BOTError_BadInstallPackage), (int)BOTError.BOTError_BadInstallPackage, false, this);
                }
                // The flag is held only while the setup call runs.
                RunTasksManager.isTaskRunning = false;
            }
        }

        /// <summary>
        /// While OK is still enabled, closing needs only a Yes. During burning the close is
        /// refused. After the end, DialogResult reflects bFailed.
        /// </summary>
        private void OnClosing(object sender, CancelEventArgs e)
        {
            //除去进度阶段
            if (btnOK.IsEnabled)
            {
                if (CommonDialog.ShowYesNoDlg("", this.TryFindResource("strAskCanel") as string,false, this,true) != true)
                {
                    e.Cancel = true;
                }
            }   
            else
                if (!this.bFinish) //刻录阶段
                {
                    // Close is always refused while burning. Yes only sets bCancel, which the next
                    // progress callback passes to the engine. The window closes later, when the
                    // engine reports the end.
                    e.Cancel = true;
                    if (CommonDialog.ShowYesNoDlg("", this.TryFindResource("strAskCanel") as string,false, this,true) == true)
                    {
                        this.bCancel = true; //取消刻录
                    }
                }
            else//完成刻录阶段
                {
                    if (!this.bFailed)
                    {
                        this.DialogResult = true;
                    }
                    else
                    {
                        this.DialogResult = false;
                    }
                }
        }

	
	}
}
