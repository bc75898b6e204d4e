/*
 * A WPF user control that shows one backup project (file, entire computer or recovery type) and
 * lets the user open its settings or run it now. Init sets the captions and visibility for the
 * type, creates a MyOneBackup for that type, queries the engine, then refreshes the UI.
 * ProjectRunState is given the run-state text blocks in the constructor and fills them from the
 * project info, after which SetContentUI shows the source content. Init must run before any button
 * or hyperlink handler, because each one reads oneBackup.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using BOTEngineWrapper;

namespace BOT
{
    public partial class OneClickBackup : UserControl
    {
        /// <summary>
        /// Stays null until Init creates it; ShowSettings, RunNow and the update methods all
        /// dereference it.
        /// </summary>
        private MyOneBackup oneBackup = null;

        #region control project run state
        private ProjectRunState projectRunState = new ProjectRunState();
        #endregion
        public OneClickBackup()
        {
            this.InitializeComponent();

            // Must come after InitializeComponent, since the named controls passed by ref are only
            // assigned there.
            projectRunState.SetControl(ref tbLastRunTime, ref tbNextRun, ref tbScheduleType, ref tbDest, ref tbScheduleTitle, ref tbLastRunState, ref hlink_LastRunState, ref tbLastRunFailed, ref tbDestLostTip);
        }
        #region set backup type info ui
        private void SetFileAndFoldersInfomation()
        {
            this.BackupTypeTitle.Text = this.TryFindResource("strFFTitle") as string;
            this.tbDescription.Text = this.TryFindResource("strFFDescription4") as string;
            this.tbScheduleTitle.Text = this.TryFindResource("strSchedulingTitle") as string;
            // In the CALTETIXOnly configuration the schedule and next-run panels are hidden for
            // this type.
            if (PConfig.IsEnableCALTETIXOnly())
            {
                this.spSchedule.Visibility = Visibility.Hidden;
                this.spNextRun.Visibility = Visibility.Hidden;
            }
            this.spContent.Visibility = Visibility.Visible;
            this.tb_contentTitle.Visibility = Visibility.Visible;
            this.tbFBContent.Visibility = Visibility.Visible;

            imgFiles.Visibility = Visibility.Visible;
            imgComputer.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Unlike the file and recovery setups, this sets no title, description or image, so those
        /// keep whatever they already show.
        /// </summary>
        private void SetEntireComputerInfomation()
        {
            if (PConfig.IsEnableCALTETIXOnly())
            {
                this.spSchedule.Visibility = Visibility.Hidden;
                this.spNextRun.Visibility = Visibility.Hidden;
            }
            this.spContent.Visibility = Visibility.Hidden;
            this.tb_contentTitle.Visibility = Visibility.Hidden;
            this.tbFBContent.Visibility = Visibility.Hidden;
        }

        private void SetIRInfomation()
        {
            this.BackupTypeTitle.Text = this.TryFindResource("strIRTitle") as string;
            this.tbDescription.Text = this.TryFindResource("strIRDescription1") as string;
            this.tbScheduleTitle.Text = this.TryFindResource("strSchedulingTitle") as string;
            imgFiles.Visibility = Visibility.Visible;
            imgComputer.Visibility = Visibility.Hidden;
            this.spContent.Visibility = Visibility.Hidden;
            // The destination-lost tip is hidden here only; the other setups leave it to
            // ProjectRunState.
            this.tbDestLostTip.Visibility = Visibility.Hidden;
        }
        #endregion

        #region events and actions
        private void OnBtnSettings_Click(object sender, RoutedEventArgs e)
        {
            ShowSettings();
        }
        private void ShowSettings()
        {
            bool? selResult = false;
            OnclickAdvanceSettingBaseWindow settingWindow = null;

            // The dialog class is chosen by comparing the numeric projType from the engine data
            // with the enum values.
            if (oneBackup.projectInfo.prjDesc.projType == (uint)ProjectType_Interop.enumComputer)
            {
                settingWindow = new OneClickComputerASetting(ProjectType_Interop.enumComputer, ref oneBackup);
            }
            else if (oneBackup.projectInfo.prjDesc.projType == (uint)ProjectType_Interop.enumFile)
            {
                settingWindow = new OneClickFileBackupASetting(ProjectType_Interop.enumFile, ref oneBackup);
            }
            else if (oneBackup.projectInfo.prjDesc.projType == (uint)ProjectType_Interop.enumRecovery)
            {
                settingWindow = new OneClicIRSetting(ProjectType_Interop.enumRecovery, ref oneBackup);
            }
            settingWindow.Owner = App.Current.MainWindow as MainWindow;
            settingWindow.ShowInTaskbar = false;
            selResult = settingWindow.ShowDialog();
            // A true result re-reads the whole UI from the project info; false or null (window
            // closed) refreshes only the device-related state.
            if (selResult == true)
            {
                this.UpdateUIFromEngine();
            }
            else
            { 
                this.UpdateDeviceChange();
            }
        }

        private void OnbtnRunNow_Click(object sender, RoutedEventArgs e)
        {
            // Only computer projects whose config does not show the recovery option ask for
            // confirmation first.
            if (this.oneBackup.ProjectType == ProjectType_Interop.enumComputer && !App.config.IsShowDRecovery())
            {
                bool? bConfirmed = CommonDialog.ShowOKCancelDlg("", (string)this.TryFindResource("strTipOnNoRecoveryDisc"), true, App.Current.MainWindow);
                // Cancel gives false and closing the dialog gives null; both end the handler
                // before the run starts.
                if (!bConfirmed.GetValueOrDefault() || !bConfirmed.HasValue)
                {
                    return;
                }
            }
            projectRunState.RunNow(ref oneBackup);
        }

        public void Init(ProjectType_Interop projectType)
        {
            // File is tested on its own, while computer and recovery are chained; any other type
            // gets no type-specific setup.
            if (projectType == ProjectType_Interop.enumFile)
            {
                SetFileAndFoldersInfomation();
            }

            if (projectType == ProjectType_Interop.enumComputer)
            {
                SetEntireComputerInfomation();
            }
            else if (projectType == ProjectType_Interop.enumRecovery)
            {
                SetIRInfomation();
            }
            // Type captions are set before the engine query, and UpdateUIFromEngine runs last so
            // engine data can overwrite them.
            oneBackup = new MyOneBackup(projectType);
            oneBackup.QueryProjectFromEngine();
            UpdateUIFromEngine();
        }

        #region control project run state
        public void UpdateUIFromEngine()
        {
            // Run state is refreshed before the content area, whose visibility SetContentUI then
            // decides.
            projectRunState.UpdateUIFromEngine(oneBackup.projectInfo);
            SetContentUI();
        }

        public void UpdateDeviceChange()
        {
            projectRunState.UpdateDeviceChange(oneBackup.projectInfo);
        }

        private void SetContentUI()
        {
            // The link is hidden first, so for computer and recovery projects it always ends up
            // hidden.
            this.tbContentLink.Visibility = Visibility.Hidden;
            this.tbFBContent.Text = oneBackup.projectInfo.strSrcContent;
            if (oneBackup.projectInfo.prjDesc.projType == (UInt32)ProjectType_Interop.enumFile)
            {
                // For example, a file project with include folders {"D:\\Docs"} shows the link and
                // detail instead of the text; with an empty list, or a null first entry, the plain
                // text stays visible.
                if (oneBackup.projectInfo.prjDesc.listIncludeFolders.Length > 0 && oneBackup.projectInfo.prjDesc.listIncludeFolders[0] != null)
                {
                    this.tbFBContent.Visibility = Visibility.Hidden;
                    this.tbContentLink.Visibility = Visibility.Visible;
                    this.tbContentDetail.Visibility = Visibility.Visible;
                }
                else
                {
                    this.tbFBContent.Visibility = Visibility.Visible;
                }
            }
        }
        #endregion
        #endregion

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Both hyperlinks share this handler and are told apart by comparing the sender with
            // each control reference.
            if (sender == hlink_LastRunState)
            {
                projectRunState.GetLastRunStateDetail();
            }
            else if (sender == hlink_ContentDetail)
            {
                ContentDetailofMyData();
            }
        }

        public void ContentDetailofMyData()
        {
            // Content detail opens the same settings dialog, so closing it triggers the same
            // refresh rules.
            ShowSettings();
        }
    }

}
