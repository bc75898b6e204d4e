/*
 * Verifies a disc in an optical drive and shows its progress. The constructor fills the drive
 * combo with optical volumes and makes VerifyDiscAction the actionProgress. On load the first
 * drive is selected and DoWork starts verification immediately: it resets the engine callbacks,
 * passes the selected drive letter and starts the action. TimerClock_Tick polls the engine, maps
 * its percentage onto the progress bar, and calls DoComplete once when the action finishes.
 * CancelJob flags the cancel and stops the engine.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BOTEngineWrapper;

namespace BOT
{
    public partial class VerifyProcessDlg : ActionWindow
    {
        protected VerifyDiscAction verifyDiscAction;
        protected VolumesLoaderToUI loaderOpticalVolumes;
        /// <summary>
        /// Set on the first progress report that is not a new-media wait. That one report decides
        /// mIsDRVerify for the rest of the run.
        /// </summary>
        bool mCheckProgressFirstTime;
        bool mIsDRVerify;
        /// <summary>
        /// Last value shown on the bar, held while the engine waits for new media.
        /// </summary>
        double mActualProgressValue;

        public VerifyProcessDlg()
        {
            InitializeComponent();
            mCheckProgressFirstTime = false;
            mIsDRVerify = false;
            mActualProgressValue = 0.0;
            loaderOpticalVolumes = new VolumesLoaderToUI();
            actionProgress = verifyDiscAction = new VerifyDiscAction(this);
            loaderOpticalVolumes.LoadWOpticalVolumes(ref cmbDriver);
            this.Loaded += new RoutedEventHandler(Window_Loaded);
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            progressBar.Visibility = Visibility.Collapsed;
            tbDiskNemuber.Visibility = Visibility.Collapsed;
            CheckDeviceIsSelected();
            DoWork();
        }

        /// <summary>
        /// With no drives OK is disabled. Otherwise the index is set to 0 every time, including
        /// when this is called from the selection handler.
        /// </summary>
        void CheckDeviceIsSelected()
        {
            if (cmbDriver.Items.Count == 0)
            {
                btn_OK.IsEnabled = false;
            }
            else
            {
                btn_OK.IsEnabled = true;
                cmbDriver.SelectedIndex = 0;
            }
        }

        void cmbDevicePath_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CheckDeviceIsSelected();
        }

        #region Button Click Event
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            if (sender == btn_OK && cmbDriver.SelectedIndex != -1)
            {
                DoWork();
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        public override void DoWork()
        {
            SetControl(ref tbAskText);
            ActionText = Application.Current.TryFindResource("strVerifying") as string;
            tbAskText.HorizontalAlignment = HorizontalAlignment.Center;
            tbAskText2.Visibility = Visibility.Collapsed;
            progressBar.Visibility = Visibility.Visible;
            cmbDriver.IsEnabled = false;
            btn_OK.IsEnabled = false;
            progressBar.Value = 0;
            // do the actual work
            actionProgress.ClearEngine();
            actionProgress.SetUpEngineCallBack();
            verifyDiscAction.SetUpEngine(GetOpticalDriveLetter());
            actionProgress.Start(this);
        }
        private char GetOpticalDriveLetter()
        {
            // Stays '\0' when nothing is selected in the combo.
            char driveLeter = '\0';
            DriveVoluemName drive = (DriveVoluemName)(cmbDriver.SelectedItem);
            if (drive != null)
            {
                driveLeter = drive.DriveLetter;
            }
            return driveLeter;
        }

        public override void TimerClock_Tick()
        {
            // The "n of total" disc text appears only once the engine reports a non-zero disc
            // total.
            if (actionProgress.discSpan.totalDisc != 0)
            {
                string strFormat = Application.Current.TryFindResource("strNumberofTotal") as string;
                string strDisc = string.Format(strFormat, actionProgress.discSpan.needDisc, actionProgress.discSpan.totalDisc);
                tbDiskNemuber.Text = strDisc;
                tbDiskNemuber.Visibility = Visibility.Visible;
            }
            else
            {
                tbDiskNemuber.Visibility = Visibility.Collapsed;
            }
            
            if (verifyDiscAction.GetProgressInfo(ref progressInfo) == (int)BOTError.BOT_SUCCESS)
            {
                double newValue = 0.0;
                // While the engine waits for a new disc, the bar keeps its last value instead of
                // jumping.
                if((UInt32)BOTEngineWrapper.STEP_TYPE.STEP_NEED_NEW_MEDIA == progressInfo.info.progressType)
                {
                    newValue = mActualProgressValue;
                }
                else
                {
                    if (!mCheckProgressFirstTime)
                    {
                        mCheckProgressFirstTime = true;
                        // If the first report is not a verify step, this is a DR verify: the
                        // restore phase fills 0–70 and verification fills 70–100.
                        if ((UInt32)BOTEngineWrapper.STEP_TYPE.STEP_VERIFY != progressInfo.info.progressType)
                        {
                            mIsDRVerify = true;
                        }
                    }
                    if (mIsDRVerify)
                    {
                        if (progressInfo.info.isFullRestore)
                        {
                            // Integer truncation happens before dividing. For example, a 33%
                            // restore gives (int)(33*70)/100 = 23.
                            newValue = (int)(progressInfo.info.progressPercent * 70) / 100;
                        }
                        else if ((UInt32)BOTEngineWrapper.STEP_TYPE.STEP_VERIFY == progressInfo.info.progressType)
                        {
                            // For example, verification at 50% gives (int)(50*30)/100 + 70 = 85.
                            // In DR mode any other step leaves newValue at 0.0, which is stored
                            // and shown.
                            newValue = (int)(progressInfo.info.progressPercent * 30) / 100 + 70;
                        }

                    }
                    else
                    {
                        newValue = progressInfo.info.progressPercent;
                    }
                    mActualProgressValue = newValue;
                }
                progressBar.Value = newValue;
            }
            if (actionProgress.IsFinish)
            {
                // Forces 100 when the action finishes, whatever the last reported percentage was.
                progressBar.Value = 100;
            }

            // isUIFinish, set inside DoComplete, makes the completion UI run only once although
            // the timer keeps ticking.
            if (actionProgress.IsFinish && !actionProgress.isUIFinish)
                DoComplete();
        }

        public override void DoComplete()
        {
            actionProgress.isUIFinish = true;
            progressBar.Value = 100;

            tbAskText.Visibility = Visibility.Visible;

            btn_OK.IsEnabled = false;
            btn_Cancel.Content = Application.Current.TryFindResource("strBtnClose") as string;
            btn_Cancel.IsEnabled = true;

            // Cancel is checked before failure, so a cancelled job reads as canceled even if it
            // also failed.
            if (actionProgress.isCancel)
            {
                tbAskText.Text = Application.Current.TryFindResource("strCanceled") as string;
            }
            else if (actionProgress.IsFailed)
            {
                tbAskText.Text = Application.Current.TryFindResource("Failed") as string;
            }
            else
            {
                tbAskText.Text = Application.Current.TryFindResource("strVerifyComplete") as string;               
            }            
        }

        public override void CancelJob()
        {
            // The flag is set before the engine is told to cancel, so DoComplete reports the job
            // as canceled rather than failed.
            actionProgress.isCancel = true;
            actionProgress.CancelEngine();
        }
    }
}
