/*
 * One window serves two tools, chosen by ActionType: removing backup points to free disk space, or
 * verifying a backup set. The constructor sets the texts and help for that mode and initialises
 * the embedded restoreBackupList. On OK, the user's selection is copied into oldestBackupSet
 * first: set ID, timestamp, and destination, or the network path with its credentials. The mode's
 * work then opens a modal FreeSpaceDialog or VerifyProcessDlg owned by this window.
 * RunTasksManager.isTaskRunning stays true while that work runs.
 */
using System.Windows;
using System.Windows.Controls;
using BOTEngineWrapper;

namespace BOT
{
    #region 弹出窗口--“可用空间”窗口和“验证窗口”
    /// <summary>
    /// FreeSpaceVeiryWindow.xaml 的交互逻辑
    /// </summary>
    public partial class FreeSpaceVeiryWindow : BaseWindow
    {
        private ActionType actionType;
        /// <summary>
        /// Stays at the free-space type and is passed to InitRestoreBackupList in both modes.
        /// </summary>
        private RESTORE_TYPE mRestoreType = RESTORE_TYPE.RESTORE_TYPE_FREESPACE;
        /// <summary>
        /// SetUsrSelected refills this on each OK click, and DeleteProject hands it to
        /// FreeSpaceDialog.
        /// </summary>
        public OldestRBackupSetInfo_Interop oldestBackupSet = new OldestRBackupSetInfo_Interop();
        public FreeSpaceVeiryWindow(ActionType actionType)
        {
            InitializeComponent();
            this.actionType = actionType;
            // With any other ActionType the XAML texts are kept, but the list is still initialised
            // below.
            if (actionType == ActionType.ACTION_FREESPACE)//“可用空间”窗口
            {
                TexWhatTitle.Text = Application.Current.TryFindResource("strChoice") as string;
                this.Title = Application.Current.TryFindResource("strFreeSpaceTitle") as string;
                this.HelpLink = HelpFileName.helpmanage_disk_space;
            }
            else if (actionType == ActionType.ACTION_VERIFY)//“验证窗口”
            {
                TexWhatTitle.Text = Application.Current.TryFindResource("strChoiceVerify") as string;
                this.Title = Application.Current.TryFindResource("strVerifyToolWndTitle") as string;
                btn_OK.Content = Application.Current.TryFindResource("strVefiryBtn") as string;
            }
            restoreBackupList.InitRestoreBackupList(this, mRestoreType, actionType);
        }

        /// <summary>
        /// 状态改变时初始化列表项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            restoreBackupList.cmbRestoreType.SelectedIndex = 0;
        }

        /// <summary>
        /// OK button click event
        /// 按钮响应事件(可用空间和验证)
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">附带的事件参数</param>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            if (sender == btn_OK)
            {
                // The dialogs opened below are modal, so the flag stays true until they close and
                // the handler returns.
                RunTasksManager.isTaskRunning = true;
                // This must run before either task so that oldestBackupSet matches the current
                // selection.
                SetUsrSelected();

                //“可用空间”页面的资源管理按钮
                if (actionType == ActionType.ACTION_FREESPACE)
                {
                    DoWorkFreeSpace();
                }
                //“验证”页面的验证按钮
                else if (actionType == ActionType.ACTION_VERIFY)
                {
                    DoWorkVerify();
                }
                RunTasksManager.isTaskRunning = false;
            }
        }

        /// <summary>
        /// “验证”页面的验证按钮
        /// </summary>
        private void DoWorkVerify()
        {
            // A project ID of 0 means no backup set is selected, and then nothing opens.
            bool IsNoBackupSetSelected = restoreBackupList.SelectedProject.projectID == 0;
            if (!IsNoBackupSetSelected)
            {
                VerifyProcessDlg processDlg = new VerifyProcessDlg();
                processDlg.Owner = this;
                processDlg.ShowInTaskbar = false;
                processDlg.ShowDialog();
            }
        }

        /// <summary>
        /// 设置验证项目的OldestRBackupSet
        /// </summary>
        private void SetUsrSelected()
        {
            this.oldestBackupSet.backupSetID = restoreBackupList.SelectedProject.projectID;
            this.oldestBackupSet.backupSetTimeStamp = restoreBackupList.SelectedHistory.runTimeStamp;
            // The drive letters are the default destination. A network restore replaces them with
            // the remote path and adds the user name and password.
            this.oldestBackupSet.destPath = restoreBackupList.GetDriveLetters();

            // if the restore from a network path
            if (restoreBackupList.IsFromNetWorkRestore())
            {
                this.oldestBackupSet.destPath = restoreBackupList.networkPath.RemotePath;
                this.oldestBackupSet.netWorkUserName = restoreBackupList.networkPath.UserName;
                this.oldestBackupSet.netWorkPassword = restoreBackupList.networkPath.Password;
            }
        }

        /// <summary>
        /// “可用空间”页面的资源管理按钮
        /// </summary>
        private void DoWorkFreeSpace()
        {
            // Both conditions must hold. Because && short-circuits, IsRemoveThePoint is not called
            // when no set is selected.
            if (restoreBackupList.SelectedProject.projectID != 0 && restoreBackupList.IsRemoveThePoint())
            {
                // OK is disabled before the delete dialog opens.
                this.btn_OK.IsEnabled = false;
                DeleteProject();
            }
        }

        private void DeleteProject()
        {
            FreeSpaceDialog dlg = new FreeSpaceDialog(false);
            dlg.SetFreeSpacePrjectIDTimeStamp(this.oldestBackupSet);
            dlg.Owner = this;
            dlg.ShowInTaskbar = false;
            dlg.ShowDialog();
            // DialogResult is bool?, so only an explicit true refreshes the available backups;
            // false or null leaves the list as it was.
            if (dlg.DialogResult == true)
            {
                restoreBackupList.RefreshAvailableBackups();
            }
        }

        /// <summary>
        /// Cancel按钮的监听函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Clickbtn_Cancel(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window. This works only for a window shown with
            // ShowDialog; otherwise WPF throws InvalidOperationException.
            this.DialogResult = false;
        }

        private void SetNoBackupSet()
        {
            string str = Application.Current.TryFindResource("strNoBackupSet") as string;
        }
    }
    #endregion
}
