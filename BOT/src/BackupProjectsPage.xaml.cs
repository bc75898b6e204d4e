/*
 * Lists backup projects as expandable items at the top of a list box and creates new ones.
 * LoadProjectList rebuilds the list box from myBackupList. OnNewBackup runs boot-disk checks for
 * the PRJ_ALL type, builds a default project, and lets the user edit it in BackupWindow. It then
 * saves the project, puts it at the top of the list and, for a run-once schedule, starts it
 * straight away. CollapsedPrevItem keeps one expander in prevSelItem and collapses that one when a
 * different expander is passed in. Init should run before the page is shown, because it sets the
 * project type that the first-entry title switch depends on.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Input;
using System.Linq;
using BOT;

using BOTEngineWrapper;

namespace BOT
{
    /// <summary>BackupProjectsPage interaction logic</summary>
    public partial class BackupProjectsPage : UserControl
    {
        /// <summary>
        /// Static, so it is shared by every instance: once any page has applied the disk-partition
        /// texts, later PRJ_ALL pages keep their default titles.
        /// </summary>
        private static bool bFirstEnter = true;

        public ProjectType_Interop ProjectType
        {
            get { return mProjectType; }
            set { mProjectType = value; }
        }

        public ArrayList myBackupList = new ArrayList();
        private ArrayList newBackupList = new ArrayList();
        private MyOneBackup newBackup;
        public Expander prevSelItem;
        private ProjectType_Interop mProjectType = ProjectType_Interop.PRJ_ALL;

        public BackupProjectsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The type is stored before the check below reads it through ProjectType. Only the first
        /// PRJ_ALL page across all instances gets the disk-partition header.
        /// </summary>
        public void Init(ProjectType_Interop projectType)
        {
            mProjectType = projectType;
            if (bFirstEnter && ProjectType == ProjectType_Interop.PRJ_ALL)
            {
                SetDRInfomation();
            }
        }

        /// <summary>
        /// Each record is inserted at index 0, so the list box shows myBackupList in reverse order.
        /// For example, with entries A, B and C the box shows C, B, A, and C is the item that gets
        /// expanded.
        /// </summary>
        public void LoadProjectList()
        {
			lstBoxProjectList.Items.Clear();

            MyOneBackup backupPro = null;
            for (int i = 0; i < myBackupList.Count; i++)
            {
                backupPro = (MyOneBackup)myBackupList[i];
                InsertOneRecord(ref backupPro);
            }

            // With zero entries the list box is hidden and the method returns before GetItemAt(0),
            // which has no item to read.
            if (myBackupList.Count == 0)
            {
                lstBoxProjectList.Visibility = Visibility.Collapsed;
                return;
            }

            AdvanceBackup.MyBackupListItem myItem0 = (AdvanceBackup.MyBackupListItem)lstBoxProjectList.Items.GetItemAt(0);
            myItem0.expandDetail.IsExpanded = true;
        }

        /// <summary>
        /// A cancelled or closed dialog gives false or null, and both map to false. Only an
        /// explicit true result reports that the user accepted the edit.
        /// </summary>
        public static bool ShowBackupWindow(ProjectType_Interop backupType, ref MyOneBackup newBackup)
        {
            BackupWindow win = new BackupWindow(backupType, ref newBackup);
            win.Owner = Application.Current.MainWindow as MainWindow;
            win.ShowInTaskbar = false;
            return win.ShowDialog() ?? false;
        }

        private void CreateNewBackup()
        {
            newBackup = new MyOneBackup(mProjectType);
            newBackup.projectInfo.IsNewProject = true;
            newBackup.projectInfo.SetDefaultSetting();
        }

        /// <summary>
        /// When disaster recovery is not shown, no boot disk is required, so the check passes.
        /// Otherwise the result is the stored flag.
        /// </summary>
        private bool IsBootDiskCreated()
        {
            if (!App.config.IsShowDRecovery())
            {
                return true;
            }
            if (Utils.GetAlreadyCreateBootDisk())
            {
                return true;
            }
            return false;
        }

        private bool CreateBootDiskFirst()
        {
            // Without an optical drive the user only sees a message and the boot disk dialog is
            // never opened.
            if (RestoreVolume.GetDeviceVolume(RestoreVolume.RESTORE_DEVICE_TYPE.DEVICE_OPTICAL).Count <= 0)
            {
                CommonDialog.ShowOKCancelDlg("", (string)Application.Current.TryFindResource("strNoCDDriver"), false, Application.Current.MainWindow);
                return false;
            }

            BootDisk bootDiskDlg = new BootDisk();
            bootDiskDlg.Owner = Application.Current.MainWindow as MainWindow;
            bootDiskDlg.ShowInTaskbar = false;
            if (bootDiskDlg.ShowDialog() ?? false)
            {
                // The flag is recorded only when the BootDisk dialog returns true, so a cancelled
                // dialog is asked for again next time.
                Utils.SetAlreadyCreateBootDisk();
                return true;
            }
            return false;
        }

        private void OnNewBackup(object sender, RoutedEventArgs e)
        {
            if (ProjectType_Interop.PRJ_ALL == mProjectType)
            {
                // The yes/no answer decides only whether the boot disk dialog opens. The
                // new-backup steps below run in either case.
                if (App.config.IsShowDRecovery() && !IsBootDiskCreated())
                {
                    if (CommonDialog.ShowYesNoDlg("", (string)this.TryFindResource("strMustCreateBootDiskFirst"), false, Application.Current.MainWindow) ?? false)
                    {
                        CreateBootDiskFirst();
                    }
                }
                else if (App.config.IsShowDRBackups() && !App.config.IsShowDRecovery())
                {
                    // When DR backups are shown but recovery is not, the user must confirm the
                    // tip. Cancel returns before any project is created.
                    if (!(CommonDialog.ShowOKCancelDlg("", (string)this.TryFindResource("strTipOnNoRecoveryDisc"), true, Application.Current.MainWindow) ?? false))
                    {
                        return;
                    }
                }
            }

            // 1. Create a project
            CreateNewBackup();

            // 2. Edit the project on panel
            if (ShowBackupWindow(ProjectType, ref newBackup))
            {   
                AdvanceBackup.MyBackupListItem one = null;

                // 3. Save the project info
                BOTError ret = newBackup.SaveProject();

                // The list and newBackupList change only when the save succeeds; a failed save,
                // which SaveProject has already reported, leaves the page untouched.
                if (ret == BOTError.BOT_SUCCESS)
                {
                    newBackupList.Add(newBackup);

                    // 4. refresh the projects list						
                    one = InsertOneRecord(ref newBackup);
                    one.expandDetail.IsExpanded = true;

                    // 5. if schedule type is "run now", invoke "run now" to work
                    if (newBackup.projectInfo.prjDesc.scheduleType == (int)ProjectScheduleType_Interop.PST_RunOnce)
                    {
                        // Run-once projects start at once. On success the project is re-read from
                        // the engine and its list item is refreshed, so the item shows the running
                        // state.
                        BOTError result = ProjectManager.TheOnlyManager.RunNow(newBackup.projectInfo.projectID, newBackup.projectInfo.prjDesc.shutdown);
                        if (result == BOTError.BOT_SUCCESS)
                        {
                            newBackup.QueryProjectFromEngine();
                            if (one != null)
                            {
                                one.UpdateUIFromEngine();
                            }
                        }
                    }

                }
            }
        }

        private void SetDRInfomation()
        {
            // Cleared here so that the header switch happens at most once for the whole
            // application.
            bFirstEnter = false;
            tbBigTitle.Text = this.TryFindResource("strTextDiskPartition") as string;

            tbDetailBackupTitle.Text = this.TryFindResource("strDPDescription") as string;
            ImageDisk.Visibility = Visibility.Visible;
            ImageFile.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The list box is made visible because LoadProjectList may have collapsed it when the list
        /// was empty. The item is scrolled into view because it always lands at the top.
        /// </summary>
        private AdvanceBackup.MyBackupListItem InsertOneRecord(ref MyOneBackup oneBackup)
        {
            AdvanceBackup.MyBackupListItem oneItem = new AdvanceBackup.MyBackupListItem(ref oneBackup, this);
            lstBoxProjectList.Items.Insert(0, oneItem);
            lstBoxProjectList.Visibility = Visibility.Visible;
            lstBoxProjectList.ScrollIntoView(oneItem);
            return oneItem;
        }

        /// <summary>
        /// Passing the currently recorded expander again leaves it open. Passing any other expander
        /// closes the previous one only if it is still expanded.
        /// </summary>
        public void CollapsedPrevItem(ref Expander SelItem)
        {
            if (prevSelItem != null && prevSelItem.IsExpanded
                && prevSelItem != SelItem)
            {
                prevSelItem.IsExpanded = false;
            }
            prevSelItem = SelItem;
        }

        private void ListBox_OnDoubleCick(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// load virtual projects in test mode
        /// </summary>
        private void LoadTestDRProjects()
        {
            // Runs only in test mode and only for PRJ_ALL. It replaces the list with five
            // placeholder items built from the project type alone.
            if (!App.sTestMode)
                return;
            if (ProjectType == ProjectType_Interop.PRJ_ALL)
            {
                lstBoxProjectList.Items.Clear();
                int iCount = 5;
                for (int i = 0; i < iCount; i++)
                {
                    AdvanceBackup.MyBackupListItem oneItem = new AdvanceBackup.MyBackupListItem(mProjectType, this);
                    lstBoxProjectList.Items.Add(oneItem);
                }
                lstBoxProjectList.Visibility = Visibility.Visible;            
            }
        }
    }
}
