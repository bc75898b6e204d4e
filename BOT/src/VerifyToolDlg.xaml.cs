/*
 * A dialog that runs a disc verify on an optical drive and shows its progress. The constructor
 * fills the drive combo box and creates the VerifyDiscAction, which also serves as the base
 * window's actionProgress. On load, the drive given to the constructor is preselected when
 * present. OK runs DoWork, which resets and starts the engine and then sets up the verify.
 * TimerClock_Tick polls progress, maps it onto the bar and calls DoComplete once the action is
 * finished. DoComplete then shows a canceled, failed or complete message.
 */
using System;
using System.Windows;
using DiskWrap;

namespace BOT {
    /// <summary>
    /// Interaction logic for VerifyToolDlg.xaml
    /// </summary>
    public partial class VerifyToolDlg : ActionWindow{

        /// <summary>
        /// Holds the same object as the base actionProgress, so verify-specific calls and the
        /// shared progress plumbing act on one task.
        /// </summary>
        protected VerifyDiscAction verifyDiscAction;
        protected VolumesLoaderToUI loaderOpticalVolumes;

        /// <summary>
        /// Set on the first successful progress tick; it fixes the verify mode from the first
        /// reported progress type.
        /// </summary>
        private bool mCheckProgressFirstTime;
        /// <summary>
        /// True when the first progress type was not the plain verify step, which switches the bar
        /// to the combined restore-and-verify mapping.
        /// </summary>
        private bool mIsDRVerify;
        /// <summary>
        /// The last percentage computed, reused while type 8 progress arrives.
        /// </summary>
        private double mActualProgressValue;

        /// <summary>
        /// The drive letter to preselect. A non-letter value keeps the first drive selected.
        /// </summary>
        private char chDriveLetter;

        public VerifyToolDlg(char chDriveLetter) {
            this.InitializeComponent();
            mCheckProgressFirstTime = false;
            mIsDRVerify = false;
            mActualProgressValue = 0;
            this.loaderOpticalVolumes = new VolumesLoaderToUI();

            this.actionProgress = this.verifyDiscAction = new VerifyDiscAction(this);
            // The combo box is filled at construction, before Loaded runs SetDestination.
            this.loaderOpticalVolumes.LoadWOpticalVolumes(ref this.cmbDriver);

            this.chDriveLetter = chDriveLetter;

            // Selection waits for Loaded so the combo box items are in place first.
            this.Loaded+=new RoutedEventHandler(Window_Loaded);
        }

        void Window_Loaded(object sender, RoutedEventArgs e) {
            this.progressBar.Visibility = Visibility.Hidden;
            // The disc-number text stays hidden until a tick reports a multi-disc span.
            this.tbDiskNemuber.Visibility = Visibility.Hidden;

            SetDestination();
        }

        private void SetDestination() {
            // Defaults to the first drive; the loop below overrides this only on a matching
            // letter.
            this.cmbDriver.SelectedIndex = 0;

            if (Char.IsLetter(this.chDriveLetter)) {
                int iCount = cmbDriver.Items.Count;
                for (int i = 0; i < iCount; ++i) {
                    DriveVoluemName vol = cmbDriver.Items[i] as DriveVoluemName;
                    if (vol.DriveLetter == this.chDriveLetter) {
                        this.cmbDriver.SelectedItem = vol;
                        break;
                    }
                }
            }

            // With an empty drive list, OK stays disabled.
            CheckDeviceIsSelected();
        }

        private void CheckDeviceIsSelected() {
            if (this.cmbDriver.Items.Count == 0)
                this.btn_OK.IsEnabled = false;
            else
                this.btn_OK.IsEnabled = true;
        }

        private void cmbDevicePath_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            CheckDeviceIsSelected();
        }

        private void btn_Click(object sender, RoutedEventArgs e) {
            if (sender == this.btn_OK) {
                // A SelectedIndex of -1 means no drive is chosen, so nothing starts.
                if (this.cmbDriver.SelectedIndex != -1)
                    DoWork();
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e) {

        }

        public override void DoWork() {
            SetControl(ref this.tbAskText);
            this.ActionText = Application.Current.TryFindResource("strVerifying") as string;
            this.tbAskText.HorizontalAlignment = HorizontalAlignment.Center;

            // The controls are locked so the drive cannot be changed or OK pressed again while the
            // task runs.
            this.tbAskText2.Visibility = Visibility.Hidden;
            this.progressBar.Visibility = Visibility.Visible;
            this.cmbDriver.IsEnabled = false;
            this.btn_OK.IsEnabled = false;

            this.progressBar.Value = 0;

            // The engine is cleared and callbacks are rebound before the verify project is set up.
            // Start clears the finished state, so it comes before the task that may end at once;
            // the first tick still sees a configured task.
            this.actionProgress.ClearEngine();
            this.actionProgress.SetUpEngineCallBack();
            this.actionProgress.Start(this);

            // The optical drive's letter is passed on. With no selection it is '\0', which the
            // engine receives as 0.
            this.verifyDiscAction.SetUpEngine(GetOpticalDriveLetter());
        }

        private char GetOpticalDriveLetter() {
            // '\0' stands for no drive selected.
            char ch = '\0';
            DriveVoluemName drive = (DriveVoluemName)this.cmbDriver.SelectedItem;
            if (drive != null) {
                ch = drive.DriveLetter;
            }
            return ch;
        }

        public override void TimerClock_Tick() {
            // Shows "n of total" only while the engine reports a disc total above zero.
            if (this.actionProgress.discSpan.totalDisc != 0) {
                string strFormat = Application.Current.TryFindResource("strNumberofTotal") as string;
                string strDisk = String.Format(strFormat, this.actionProgress.discSpan.needDisc, this.actionProgress.discSpan.totalDisc);
                this.tbDiskNemuber.Text = strDisk;
                this.tbDiskNemuber.Visibility = Visibility.Visible;
            } else {
                this.tbDiskNemuber.Visibility = Visibility.Hidden;
            }

            // The bar moves only on a successful poll; any error code leaves it where it was.
            if ((int)BOTError.BOT_SUCCESS == this.verifyDiscAction.GetProgressInfo(ref this.progressInfo)) {
                double newProgressPercent = 0;
                // Type 8 freezes the bar at the last computed value instead of using its own
                // percentage.
                if (this.progressInfo.info.progressType == 8)
                    //Keep the last value while ProgressType_VerifyClone is reported
                    newProgressPercent = this.mActualProgressValue;
                else {
                    // Only the first non-type-8 tick decides the mode; later progress types cannot
                    // change it.
                    if (!this.mCheckProgressFirstTime) {
                        this.mCheckProgressFirstTime = true;
                        //First progress is ProgressType_Verify
                        //ProgressType_Verify 7, and ProgressType_VerifyClone 8
                        if (this.progressInfo.info.progressType != (UInt32)BOTEngineWrapper.STEP_TYPE.STEP_VERIFY)
                            mIsDRVerify = true;
                    }
                    // In DR mode restore fills 0 to 70 and verify 70 to 100, in integer steps. A
                    // restore at 50 gives 3500/100 = 35, and a verify at 50 gives 15 + 70 = 85.
                    // Any other progress type in this mode sets the bar to 0.
                    if (this.mIsDRVerify) {
                        //For DR
                        if (this.progressInfo.info.isFullRestore) {
                            //Restore + verify are one transaction: restore takes the first 70
                            newProgressPercent = (int)(this.progressInfo.info.progressPercent*70)/100;
                        } else if (this.progressInfo.info.progressType == (UInt32)BOTEngineWrapper.STEP_TYPE.STEP_VERIFY) {
                            //Verification takes the remaining 30
                            newProgressPercent = (int)(this.progressInfo.info.progressPercent*30)/100+70;
                        }
                    }
                    else
                        //For DFR
                        newProgressPercent = this.progressInfo.info.progressPercent;
                    // Saved so that type 8 ticks can hold this value.
                    this.mActualProgressValue = newProgressPercent;
                }
                this.progressBar.Value = newProgressPercent;
            }

            // A finished task always shows a full bar, whether it succeeded, failed or was
            // canceled.
            if (this.actionProgress.IsFinish) {
                this.progressBar.Value = 100;
            }

            // isUIFinish makes DoComplete run once, even though the timer keeps ticking after the
            // task ends.
            if (this.actionProgress.IsFinish && !actionProgress.isUIFinish) {
                this.DoComplete();
            }
        }

        public override void DoComplete() {
            // Set first, so a tick that arrives during completion does not call this again.
            this.actionProgress.isUIFinish = true;
            this.progressBar.Value = 100;

            this.tbAskText.Visibility = Visibility.Visible;

            this.btn_OK.IsEnabled = false;
            this.btn_Cancel.Content = Application.Current.TryFindResource("strBtnClose") as string;
            // Cancel turns into a Close button and stays enabled; OK stays disabled after
            // completion.
            this.btn_Cancel.IsEnabled = true;

            // Cancellation is checked first, so a task that was canceled and also failed shows as
            // canceled.
            if (this.actionProgress.isCancel) {
                this.tbAskText.Text = Application.Current.TryFindResource("strCanceled") as string;
                this.progressBar.Visibility = Visibility.Hidden;
            } else if (this.actionProgress.IsFailed) {
                this.tbAskText.Text = Application.Current.TryFindResource("Failed") as string;
            } else {
                this.tbAskText.Text = Application.Current.TryFindResource("strVerifyComplete") as string;
            }
        }

        public override void CancelJob() {
            // The flag is set before the engine is canceled, so DoComplete reports cancellation
            // rather than failure.
            this.actionProgress.isCancel = true;
            this.actionProgress.CancelEngine();
        }
    }
}
