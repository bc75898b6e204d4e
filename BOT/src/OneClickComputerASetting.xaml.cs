/*
 * A settings dialog for a one-click PC backup project where the user picks a destination drive and
 * a schedule (run once, weekly or monthly). The caller's MyOneBackup is kept as oneBackup and a
 * clone as tmpBackup. The schedule and the path check read the clone, while OK writes the UI
 * values into oneBackup and saves it, restoring its earlier settings if the save fails.
 * Destinations are filtered to external DR disks and writable optical drives. Scheduling is
 * disabled and set to run-once when the user cannot create tasks.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using System.Windows.Interop;
using System.IO.Packaging;

using Microsoft.Win32;
using System.ComponentModel;
using System.ServiceProcess;
using System.Management;
using System.Data.Common;
using System.Windows.Automation;
using BOTEngineWrapper;

namespace BOT
{
    /// <summary>
    /// Interaction logic for OneClickComputerASetting.xaml
    /// </summary>
    public partial class OneClickComputerASetting : OnclickAdvanceSettingBaseWindow
    {
        public OneClickComputerASetting(ProjectType_Interop projectType, ref MyOneBackup computerBackup)
        {
            HelpLink = HelpFileName.helpOne_ClickPCSettings;
            InitializeComponent();

            mProjectType = projectType;
            oneBackup = computerBackup;
            // The clone gives the UI a copy to read from; the caller's object changes only in
            // Clickbtn_OK.
            tmpBackup = oneBackup.Clone() as MyOneBackup;

            // The order of these items fixes the index mapping (0 run once, 1 weekly, 2 monthly)
            // used by UpdateUIFromEngine and GetECSchedule.
            cmbSchedule.Items.Add((string)this.TryFindResource("strSchedule_RunOnce"));
            cmbSchedule.Items.Add((string)this.TryFindResource("strSchedule_Weekly"));
            cmbSchedule.Items.Add((string)this.TryFindResource("strSchedule_Monthly"));
            // When this configuration check holds, the schedule title and combo box are hidden.
            if (PConfig.IsEnableNECOnly())
            {
                tbScheduleTitle.Visibility = Visibility.Collapsed;
                cmbSchedule.Visibility = Visibility.Collapsed;
            }

            loaderVolumes.BindVolumestoUI(ref cmbDest);
            GetUSBAndOpticalVolumesView(ref cmbDest);

            this.Loaded += new RoutedEventHandler(Window_Loaded);
        }

        /// <summary>
        /// An item is shown when it is an external DR disk or a writable optical drive. A USB drive
        /// with IsInternalDisk false and IsDRDisk true is shown; an internal disk is hidden even
        /// when flagged DR.
        /// </summary>
        ICollectionView GetUSBAndOpticalVolumesView(ref ComboBox cmbDestination)
        {
            ICollectionView categoryView = CollectionViewSource.GetDefaultView(cmbDestination.DataContext);
            categoryView.Filter = null;
            categoryView.Filter = delegate(object item)        //Filter conditions
            {
                DriveVoluemName drive_name = item as DriveVoluemName;
                return (drive_name.IsInternalDisk == false && drive_name.IsDRDisk == true) || drive_name.IsWritableOptical == true;

            };
            return categoryView;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SetControl(ref cmbDest, ref tbScheduleTitle, ref btn_OK);
            UpdateUIFromEngine(false);
        }

        /// <summary>
        /// Only hlink_Policy sets a URL; any other sender opens help with an empty string.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            string Url = "";
            if (sender == hlink_Policy)
            {
                Url = App.config.kHelp_Policy;
            }
            App.config.OpenHelp(Url);
        }

        /// <summary>
        /// A user-defined schedule shows as run-once, and an unrecognised type keeps the Monthly
        /// default. Without the right to create tasks, the combo box is locked at run-once and the
        /// admin tip is shown.
        /// </summary>
        public override void UpdateUIFromEngine(bool isDefault)
        {
            SetDestination();

            if (Utils.HasRightToCreateTasks())
            {
                spAdminTips.Visibility = Visibility.Collapsed;
                cmbSchedule.IsEnabled = true;
                cmbSchedule.SelectedIndex = 2; //default is Monthly
                if (tmpBackup.projectInfo.prjDesc.scheduleType == (int)ProjectScheduleType_Interop.BOT_PRJ_SCHEDULER_TYPE_RUNONCE ||
                    tmpBackup.projectInfo.prjDesc.scheduleType == (int)ProjectScheduleType_Interop.BOT_PRJ_SCHEDULER_USER_DEFINED)
                {
                    this.cmbSchedule.SelectedIndex = 0;
                }
                else if (tmpBackup.projectInfo.prjDesc.scheduleType == (int)ProjectScheduleType_Interop.BOT_PRJ_SCHEDULER_TYPE_WEEKLY)
                {
                    this.cmbSchedule.SelectedIndex = 1;
                }
                else if (tmpBackup.projectInfo.prjDesc.scheduleType == (int)ProjectScheduleType_Interop.BOT_PRJ_SCHEDULER_TYPE_MONTHLY)
                {
                    this.cmbSchedule.SelectedIndex = 2;
                }
            }
            else
            {
                spAdminTips.Visibility = Visibility.Visible;
                cmbSchedule.IsEnabled = false;
                cmbSchedule.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// With nothing selected (index -1) the result is run-once and strSchedule is left
        /// unchanged.
        /// </summary>
        private int GetECSchedule(ref string strSchedule)
        {
            ProjectScheduleType_Interop sheduleType = ProjectScheduleType_Interop.BOT_PRJ_SCHEDULER_TYPE_RUNONCE;
            if (cmbSchedule.SelectedIndex == 0)
            {
                strSchedule = cmbSchedule.SelectedItem as string;
                sheduleType = ProjectScheduleType_Interop.BOT_PRJ_SCHEDULER_TYPE_RUNONCE;
            }
            else if (cmbSchedule.SelectedIndex == 1)
            {
                strSchedule = cmbSchedule.SelectedItem as string;
                sheduleType = ProjectScheduleType_Interop.BOT_PRJ_SCHEDULER_TYPE_WEEKLY;
            }
            else if (cmbSchedule.SelectedIndex == 2)
            {
                strSchedule = cmbSchedule.SelectedItem as string;
                sheduleType = ProjectScheduleType_Interop.BOT_PRJ_SCHEDULER_TYPE_MONTHLY;
            }
            return (int)sheduleType;
        }

        public override void UpdateProjectFromUI(ref MyOneBackup tmpBackup)
        {
            tmpBackup.projectInfo.prjDesc.destination = GetDestination();
            tmpBackup.projectInfo.prjDesc.scheduleType = GetECSchedule(ref tmpBackup.projectInfo.strScheduleType);
            tmpBackup.projectInfo.FormatProjectstringInfo(true);
        }

        private void Clickbtn_OK(object sender, RoutedEventArgs e)
        {
            if (CheckSourceAndDestPath())
            {
                ProjectDesc_Interop savedDesc = oneBackup.projectInfo.prjDesc;
                UpdateProjectFromUI(ref oneBackup);
                BOTError iRet = oneBackup.SaveProject();
                // On a nonzero result the dialog stays open, the close prompt stays armed and the
                // caller's project gets back its settings.
                if (iRet == BOTError.BOT_EC_SUCCESS)
                {
                    IsNeedAskBeforeClose = false;
                    this.DialogResult = true;
                }
                else
                {
                    oneBackup.projectInfo.prjDesc = savedDesc;
                    oneBackup.projectInfo.FormatProjectstringInfo(false);
                }
            }
        }
        /// <summary>
        /// Null entries in the clone's folder list are dropped before the source folders are
        /// checked against the destination chosen in the UI.
        /// </summary>
        private bool CheckSourceAndDestPath()
        {
            ArrayList sourcePath = new ArrayList();
            foreach (string source in tmpBackup.projectInfo.prjDesc.listFolders)
            {
                if (source != null)
                {
                    sourcePath.Add(source);
                }
            }
            return MyOneBackup.CheckSourceAndDestPath(sourcePath, GetDestination());
        }
    }
}
