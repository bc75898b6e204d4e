/*
 * A list-row control that shows one backup project's description, type and run state, and lets the
 * user edit, delete or run it. Both constructors call Init, which builds the XAML controls and
 * hands them to a ProjectRunState helper. The edit constructor then passes the project to Show,
 * which stores it and refreshes the display. Expanding the row refreshes device state, shows the
 * detail grid and asks the parent page to collapse another item. Delete removes the project
 * through the project manager, then removes the matching row from the parent ListBox by ProjectID.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using BOTEngineWrapper;


namespace BOT.AdvanceBackup
{
    /// <summary>
    /// 用于备份任务，创建映象，恢复映象，克隆任务等中，备份列表进度条远程类
    /// </summary>
    public partial class MyBackupListItem : UserControl
    {
        /// <summary>
        /// Project shown by this row, set by Show and passed by ref to the edit dialog. Every
        /// handler and UpdateUIFromEngine read its projectInfo, so Show must have run before any of
        /// them.
        /// </summary>
        private MyOneBackup oneExistBackup;

        /// <summary>
        /// 每一个Item用于唯一标识自己的备份任务Id
        /// </summary>
        public uint ProjectID
        {
            get { return mProjectId; }
            set { mProjectId = value; }
        }

        /// <summary>
        /// 每一个Item用于标识自己的备份类型
        /// </summary>
        public ProjectType_Interop ProjectType
        {
            get { return mProjectType; }
            set { mProjectType = value; }
        }

        private uint mProjectId;
        private BackupProjectsPage parentPage;

        //最近备份状态信息
        private ProjectRunState projectRunState = new ProjectRunState();

        private ProjectType_Interop mProjectType = ProjectType_Interop.prjtype_undefined;
        /// <summary>
        /// 用于创建新建备份任务时构造
        /// </summary>
        public MyBackupListItem(ProjectType_Interop projectType, BackupProjectsPage parentPage)
        {
            this.parentPage = parentPage;
            this.mProjectType = projectType;
            Init();
        }


        //控件初始
        void Init()
        {
            InitializeComponent();
            
            // Must follow InitializeComponent, because the named text blocks and hyperlink exist
            // only after it. projectRunState keeps these controls so it can update them later.
            projectRunState.SetControl(ref tbLastRunTime, ref tbNextRun, ref tbScheduleType, ref tbDest,ref tbScheduleTitle, 
                ref tbLastRunState, ref hlink_LastRunState, ref tbLastRunFailed, ref tbDestLostTip);
        }

        /// <summary>
        /// 用于修改备份任务时构造
        /// </summary>
        /// <param name="backupProject"></param>
        public MyBackupListItem(ref MyOneBackup backupProject,BackupProjectsPage parentPage)
        {
            // Here Init runs before the fields are set, unlike the other constructor. Show needs
            // the controls already built, so Init must come before it.
            Init();
            this.parentPage = parentPage;
            mProjectType = (ProjectType_Interop)backupProject.projectInfo.prjDesc.projType;
            mProjectId = backupProject.projectInfo.projectID;
            Show(ref backupProject);
        }


        /// <summary>
        /// 根据job的信息显示在相应的控件里面
        /// </summary>
        /// <param name="backupProject"></param>
        public void Show(ref MyOneBackup backupProject)
        {
            oneExistBackup = backupProject;
            UpdateUIFromEngine();
        }

        private void expandDetail_Collapsed(object sender, RoutedEventArgs e)
        {
            grdDetail.Visibility = Visibility.Collapsed;
        }

        private void expandDetail_Expanded(object sender, RoutedEventArgs e)
        {
            projectRunState.UpdateDeviceChange(oneExistBackup.projectInfo);

            grdDetail.Visibility = Visibility.Visible;

            // Parent is null while the row is not in a ListBox, and then no other item is
            // collapsed.
            ListBox projectList = (ListBox)this.Parent;

            if (projectList != null)
            {
                parentPage.CollapsedPrevItem(ref expandDetail);
            }
        }

        /// <summary>
        /// 修改/删除/运行 工作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnJobManager_Click(object sender, RoutedEventArgs e)
        {
            // Id is read before the edit branch, which can replace oneExistBackup through the ref
            // argument.
            uint quickProjectId = oneExistBackup.projectInfo.projectID;
            if (sender == btnEdit)
            {
                if (BackupProjectsPage.ShowBackupWindow(this.ProjectType, ref oneExistBackup))
                {//编辑
                    // The project is saved only when the dialog returns true, and the row redraws
                    // only when the save reports success.
                    if (BOTError.BOTError_Success == oneExistBackup.SaveProject())
                    {
                        UpdateUIFromEngine();
                    }
                }
            }
            else if (sender == btnDelete)
            {
                DeleteOneProject(quickProjectId);
            }
            else if (sender == btnRunNow)//执行
            {
                projectRunState.RunNow(ref oneExistBackup);
            }
        }

        //删除一个备份
        private void DeleteOneProject(uint prjId)
        {
            string strConfirm = Application.Current.Resources["strwarning_deleteproject_confirm"] as string;
            if (CommonDialog.ShowYesNoDlg("", strConfirm, false, null, true) == false)
            {
                return;
            }
            BOTError callRet = ProjectManager.TheOnlyManager.RemoveProject(prjId);
            if (callRet == BOTError.BOTError_Success)
            {
                ListBox projectList = (ListBox)this.Parent;
                if (projectList != null)
                {
                    // Linear search by ProjectID. Only the first matching row is removed, then the
                    // method returns. Each item is cast to MyBackupListItem, so the ListBox must
                    // hold only these controls.
                    for (int i = 0; i != projectList.Items.Count; ++i)
                    {
                        MyBackupListItem oneBackup = (MyBackupListItem)projectList.Items.GetItemAt(i);
                        if (prjId == oneBackup.ProjectID)
                        {
                            projectList.Items.RemoveAt(i);
                            return;
                        }
                    }
                }
            }
            else
            {
                // On failure the row stays in the list and a message is shown.
                Utils.ShowOkMessage("strTextDeletePojectFailed");
            }
        }

        private void gridBackupDescriptionLeft_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the left description area toggles the expander, so the Expanded and
            // Collapsed handlers above run.
            expandDetail.IsExpanded = !expandDetail.IsExpanded;
        }

        #region updateui

        /// <summary>
        /// Public so callers can redraw the row. Run-state fields come from projectRunState, and
        /// description and backup type are read directly from projectInfo.
        /// </summary>
        public void UpdateUIFromEngine()
        {
            projectRunState.UpdateUIFromEngine(oneExistBackup.projectInfo);
            tbBackupDescription.Text = oneExistBackup.projectInfo.prjDesc.description;
            tbBackupType.Text = oneExistBackup.projectInfo.strBackupType;
        }

        #endregion

        //更多点击事件
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Details of the last run are left entirely to projectRunState.
            projectRunState.GetLastRunStateDetail();
        }
    }
}
