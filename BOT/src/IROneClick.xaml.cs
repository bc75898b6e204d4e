/*
 * Hosts the one-click on/off control for an IR project. Init must run first: it builds the
 * MyOneBackup that every other method reads, loads it from the engine, gives a new project the
 * automatic description, and paints the UI from irInf.isEnableIR. The toggle handler keeps
 * IsIREnableState, the saved project flag and the display in step, and asks for confirmation
 * before any change; turning IR on saves, tells ProjectManager and reboots the PC. The settings
 * button opens a modal OneClicIRSetting over the same MyOneBackup object and repaints after OK.
 */
using System;
using System.Windows;
using System.Windows.Controls;



namespace BOT
{
    /// <summary>
    /// Interaction logic for IROneClick.xaml
    /// </summary>
    public partial class IROneClick : UserControl
    {
        /// <summary>
        /// Null until Init runs; ShowSettings, the toggle handler and SaveIRProject all dereference
        /// it.
        /// </summary>
        private MyOneBackup oneBackup;
        private ProjectRunState projectRunState = new ProjectRunState();

        public IROneClick()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the saved flag as last loaded or confirmed; the toggle handler picks its branch
        /// from this, not from the button's checked state.
        /// </summary>
        public bool IsIREnableState
        {
            get;
            set;
        }

        private void OnBtnSettings_Click(object sender, RoutedEventArgs e)
        {
            ShowSettings();
        }

        //Show IR Settings
        private void ShowSettings()
        {
            bool? isOk = false;
            OnclickAdvanceSettingBaseWindow backupSetting = null;

            // Only IR projects get a settings dialog; for any other type the click does nothing.
            // The dialog edits and saves this same MyOneBackup object, so the repaint below reads
            // its changes.
            if (oneBackup.projectInfo.prjDesc.projType == (int)BOTEngineWrapper.ProjectType_Interop.PROJECT_TYPE_IR)
            {
                backupSetting = new OneClicIRSetting(BOTEngineWrapper.ProjectType_Interop.PROJECT_TYPE_IR, ref oneBackup);
                backupSetting.Owner = App.Current.MainWindow as MainWindow;
                backupSetting.ShowInTaskbar = false;
                isOk = backupSetting.ShowDialog();
                if (isOk == true)
                {
                    UpdateUIFromEngine();
                }
            }
        }

        private void DisableIR()
        {
            new FreeSpaceDialog(true) { Owner = Application.Current.MainWindow, ShowInTaskbar = false }.ShowDialog();
        }

        //Enable or Disable backup
        private void OnbtnRunNow_Click(object sender, RoutedEventArgs e)
        {
            if (oneBackup.ProjectType == BOTEngineWrapper.ProjectType_Interop.PROJECT_TYPE_IR)
            {
                // The click has already flipped the toggle; this puts the button and texts back to
                // the stored state, so nothing changes visibly unless a dialog below is confirmed.
                EnableIRState(IsIREnableState);

                if (IsIREnableState)
                {
                    bool? ret = CommonDialog.ShowOKCancelDlg(null, TryFindResource("strIRConfirmOff") as string, true, Application.Current.MainWindow);
                    // On cancel IsIREnableState stays true, and the code below re-saves and
                    // redraws the unchanged state.
                    if (ret == true)
                    {
                        IsIREnableState = false;
                        DisableIR();
                    }

                }
                else
                {
                    //VC2552 1.01 need reboot after enable IR
                    bool? ret = CommonDialog.ShowOKCancelDlg("", TryFindResource("strRebootPCForEnableIR") as String, true, Application.Current.MainWindow);
                    if (ret == true)
                    {
                        IsIREnableState = true;

                        // Enabling saves the flag and asks ProjectManager to enable IR only if the
                        // save succeeded, but reboots either way and returns before the common
                        // save below.
                        oneBackup.projectInfo.prjDesc.irInf.isEnableIR = IsIREnableState;
                        BOTError retValue = oneBackup.SaveProject();
                        if (retValue == BOTError.BOT_ERR_SUCCESS)
                        {
                            ProjectManager.TheOnlyManager.IrEnable(IsIREnableState);//enable IR
                        }

                        ProjectManager.TheOnlyManager.ShutDownPC(ShutdownPCType.RebootPC);
                        return;
                    }
                }
               
               
                //save state, because that only change one item, so save here
              
                oneBackup.projectInfo.prjDesc.irInf.isEnableIR = IsIREnableState;
                // Reached after turning off or after cancelling either dialog, so the flag is
                // written even when it did not change; the save result is not checked here.
                oneBackup.SaveProject();


                EnableIRState(IsIREnableState);
            }

        }


        public void SaveIRProject()
        {
            oneBackup.projectInfo.prjDesc.description = Application.Current.TryFindResource("strAutomatic") as String;
            oneBackup.SaveProject();
        }

        //Update the display status of buttons and texts according to enable state
        public void EnableIRState(bool isIREnableState)
        {
            // Changes only the display: toggle, on/off text, description and the main window's IR
            // menu items; the main window must be a MainWindow for the last step. Nothing is
            // saved.
            if (isIREnableState)
            {
                btnRunNow.IsChecked = true;
                tbIREnableState.Text = Application.Current.TryFindResource("strOnBtn") as String;

                tbDescription.Text = this.TryFindResource("strIRDescription1") as String;
            }
            else
            {
                btnRunNow.IsChecked = false;
                tbIREnableState.Text = Application.Current.TryFindResource("strOffBtn") as String;
                tbDescription.Text = this.TryFindResource("strIRDescriptionOff") as String;
            }
            ((Application.Current.MainWindow) as MainWindow).menu.EnableIRMenuItems(isIREnableState);
        }

        public void Init(BOTEngineWrapper.ProjectType_Interop projectType)
        {
            oneBackup = new MyOneBackup(projectType);
            oneBackup.QueryProjectFromEngine();

            if (oneBackup.QueryProjectFromEngine().IsNewProject)
            {
                SaveIRProject();
            }
            UpdateUIFromEngine();

        }

        public void UpdateUIFromEngine()
        {

            IsIREnableState = oneBackup.projectInfo.prjDesc.irInf.isEnableIR;

            EnableIRState(IsIREnableState);
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            new LearnMoreWindow(false) { Owner = Application.Current.MainWindow as MainWindow, ShowInTaskbar = false }.ShowDialog();
        }
    }

}
