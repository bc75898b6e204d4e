using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Data;
using BOTEngineWrapper;

namespace BOT
{
    /// <summary>
    /// OneClickFileBackupASetting.xaml 的交互逻辑
    /// </summary>
    public partial class OneClickFileBackupASetting : OnclickAdvanceSettingBaseWindow
    {
        /// <summary>
        /// Get all writable volumes (fixed disks and writable optical drives)
        /// 解决了problem16“add folders”功能中，在选择源路径以后，D:\在目标路径中依旧被列出来”
        /// 这个缺陷中提到的只有CD，DVD，USB三种类型的设备需要被排除
        /// </summary>
        /// <param name="cmbDestination">Target ComboBox</param>
        /// <returns>Return a System.Windows.Data.CollectionView</returns>
        private System.ComponentModel.ICollectionView GetAllWritableVolumeView(ref System.Windows.Controls.ComboBox cmbDestination)
        {
            #region 处理过滤过多的数据
            // The default view is shared by every control bound to the same DataContext, so this
            // filter also hides items in any other control bound to that source.
            System.Windows.Data.CollectionView view = (System.Windows.Data.CollectionView)
                               System.Windows.Data.CollectionViewSource.GetDefaultView(cmbDestination.DataContext);
            // Clearing first drops any filter left by an earlier call before the new one is set.
            view.Filter = null;
            view.Filter = delegate(System.Object item)
            {
                // Any item that is not a DriveVoluemName gives null here and the next line throws,
                // so the bound list must hold only DriveVoluemName items.
                DriveVoluemName d = item as DriveVoluemName;
                // Only fixed disks and writable optical drives stay listed as destinations; every
                // other volume is hidden.
                return d.IsFixedDisk || d.IsWritableOptical;
            };
            #endregion
            return view;
        }

        /// <summary>
        /// Created up front so Window_Loaded can call Init on it before UpdateUIFromEngine reads
        /// values into it.
        /// </summary>
        private FilesContent filesContent = new FilesContent();
        /// <summary>
        /// 初始化文件备份界面
        /// </summary>
        /// <param name="projectType">传入的备份项目类型</param>
        /// <param name="FilesBackup">输出我的文件备份设置的备份项目</param>
        public OneClickFileBackupASetting(ProjectType_Interop projectType, ref MyOneBackup FilesBackup)
        {

            this.HelpLink = HelpFileName.helpMyDataOne_ClickSettings;

            //init window member vars
            this.mProjectType = projectType;
            // Edits go to tmpBackup; oneBackup is written only when OK passes the checks, so
            // Cancel leaves the caller's project as it was.
            this.oneBackup = FilesBackup;
            this.tmpBackup = oneBackup.Clone() as MyOneBackup;

            // Named controls are null until InitializeComponent runs, so the visibility and height
            // settings below must come after it.
            InitializeComponent();

            if (Utils.HasRightToCreateTasks())
            {
                this.spAdminTips.Visibility = System.Windows.Visibility.Collapsed;
                // Without task rights the window uses MaxHeight to make room for the admin tips
                // panel.
                this.Height = this.MinHeight;
                this.cmbSchedule.IsEnabled = true;
            }
            else
            {
                this.spAdminTips.Visibility = System.Windows.Visibility.Visible;
                this.Height = this.MaxHeight;
                this.cmbSchedule.IsEnabled = true;
            }

            //don't display schedule UI if USB only        
            if (PConfig.IsEnableCALTETIXOnly())
            {
                // Hidden when IsEnableCALTETIXOnly is true; the combo is still filled and its index
                // is still saved by UpdateProjectFromUI.
                this.tbScheduleTitle.Visibility = System.Windows.Visibility.Collapsed;
                this.cmbSchedule.Visibility = System.Windows.Visibility.Collapsed;
            }

            //lood cmbhandler
            cmbSchedule.Items.Add((string)TryFindResource("strSchedule_RunOnce"));
            // Item order must match ScheduleType_Interop: index = scheduleType - 1, so RunOnce at
            // 0 maps to 1, Daily at 1 to 2, and so on.
            cmbSchedule.Items.Add((string)TryFindResource("strSchedule_Daily"));
            cmbSchedule.Items.Add((string)TryFindResource("strSchedule_Weekly"));
            cmbSchedule.Items.Add((string)TryFindResource("strSchedule_Monthly"));

            //init the drive volume combobox
            LoadDest();

            //after window loaded, init the select folders and the drivevolume combobox
            this.Loaded += new System.Windows.RoutedEventHandler(Window_Loaded);

        }

        //init the destination comboboxes
        private void LoadDest()
        {
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();

            // Volumes are bound first so the writable filter then applies to the filled view.
            this.loaderVolumes.BindVolumestoUI(ref this.cmbDest);
            GetAllWritableVolumeView(ref this.cmbDest);

            sw.Stop();
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Runs on Loaded because the category bar and folder list must be fully built first.
            this.filesContent.Init(ref this.fileCategoryBar, ref this.folderList, this.oneBackup.projectInfo.IsNewProject);
            SetControl(ref this.cmbDest, ref this.tbScheduleTitle, ref this.btn_OK);

            //解决问题：当设备为USB级硬盘时，在onclickcommon界面点击add folder按钮之后
            //存储器信息显示区域会“过期”，此后如果出现错误时导致焦点回退到OnclickCommon
            //界面，则会导致显示区域不会自动刷新出现的界面的设备空间信息是过期的
            //解决方法：设置选择文件夹界面（Floderlist）的成员变量ownerWindow为当前窗口的
            //句柄，在点击add folder按钮之后，会主动进行信息刷新
            folderList.SetParentWindw(this);
            // false loads the saved project values, not the defaults.
            UpdateUIFromEngine(false);
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Any sender other than the two known links opens help with an empty link.
            string link = "";
            if (sender == hlink_Policy)
            {
                link = App.config.kHelp_Policy;
            }
            else if (sender == hlink_Category)
            {
                link = App.config.kHelp_Category;
            }
            App.config.OpenHelp(link);
        }

        /// <summary>
        /// update UI from tmpBackup
        /// </summary>
        /// <param name="isDefault">if is default value</param>
        public override void UpdateUIFromEngine(bool isDefault)
        {
            SetDestination();

            // A project with no schedule is shown as RunOnce; without this, scheduleType 0 would
            // give SelectedIndex -1.
            if (tmpBackup.projectInfo.prjDesc.scheduleType == (int)ScheduleType_Interop.SCHEDULE_TYPE_NONE)
            {
                tmpBackup.projectInfo.prjDesc.scheduleType = (int)ScheduleType_Interop.SCHEDULE_TYPE_RUN_ONCE;
            }

            if (Utils.HasRightToCreateTasks())
            {
                this.spAdminTips.Visibility = System.Windows.Visibility.Collapsed;
                // Back to the height without the tips once they are hidden.
                this.Height = this.MinHeight;
                this.cmbSchedule.IsEnabled = true;
                // Relies on the combo order: scheduleType 3 (weekly) selects index 2.
                this.cmbSchedule.SelectedIndex = tmpBackup.projectInfo.prjDesc.scheduleType - 1;
            }
            else
            {
                this.spAdminTips.Visibility = System.Windows.Visibility.Visible;
                this.cmbSchedule.IsEnabled = false;
                // Without task rights the combo is locked to RunOnce, so saving stores
                // scheduleType 1.
                this.cmbSchedule.SelectedIndex = 0;
            }

            this.filesContent.SetValue(tmpBackup.projectInfo.prjDesc.categoryBits, tmpBackup.projectInfo.prjDesc.listIncludeFolders);
        }

        /// <summary>
        /// update tmpBackup from UI
        /// </summary>
        /// <param name="tmpBackup">tmpBackup(input and output)</param>
        public override void UpdateProjectFromUI(ref MyOneBackup tmpBackup)
        {
            tmpBackup.projectInfo.prjDesc.destination = GetDestination();
            this.folderList.GetFiles(ref tmpBackup.projectInfo.prjDesc.listIncludeFolders);
            tmpBackup.projectInfo.prjDesc.categoryBits = fileCategoryBar.GetUserChoiceCategorysBits();
            // Inverse of the mapping in UpdateUIFromEngine: index 0 gives 1 (RunOnce).
            tmpBackup.projectInfo.prjDesc.scheduleType = cmbSchedule.SelectedIndex + 1;
        }

        /// <summary>
        /// OK按钮的响应函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Clickbtn_OK(object sender, RoutedEventArgs e)
        {
            if (filesContent.IsSelectSource())//选择源路径
            {
                if (CheckSourceAndDestPath())//检验源路径和目标路径
                {
                    // oneBackup is changed before SaveProject; if saving fails, the dialog stays
                    // open and oneBackup gets back the settings it had.
                    ProjectDesc_Interop savedDesc = oneBackup.projectInfo.prjDesc;
                    UpdateProjectFromUI(ref oneBackup);

                    BOTError error = oneBackup.SaveProject();
                    if (error == BOTError.BOT_EC_SUCCESS)
                    {
                        // Cleared only after a good save so closing does not ask to discard
                        // changes.
                        this.IsNeedAskBeforeClose = false;
                        this.DialogResult = true;//创建工程
                    }
                    else
                    {
                        oneBackup.projectInfo.prjDesc = savedDesc;
                        oneBackup.projectInfo.FormatProjectstringInfo(false);
                    }
                }
            }
        }

        /// <summary>
        /// 检查源路径和目标路径
        /// </summary>
        /// <returns></returns>
        private bool CheckSourceAndDestPath()
        {
            ArrayList selectedPath = this.filesContent.m_arylstIncludeSrcPath;
            return MyOneBackup.CheckSourceAndDestPath(selectedPath, this.GetDestination());
        }
    }
}
