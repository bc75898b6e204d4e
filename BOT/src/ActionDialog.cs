using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
namespace BOT
{
    /// <summary>
    /// Base for dialogs that run an engine job and report it; actionProgress must be set by the
    /// subclass before any close, cancel or tick handling reads it.
    /// </summary>
    public class ActionWindow : BaseWindow
    {
        #region attribute
        protected ActionProgress actionProgress;//Save actions and CD burning progress status

        System.ComponentModel.BackgroundWorker bwCheckEningeOvertime;//backgroundworker for check cancel overtime

        protected TextBlock tb_ActionState;
        public string ActionText
        {
            get { return strActionText; }
            set
            {
                strActionText = value;
                if (null != tb_ActionState)
                    tb_ActionState.Text = ActionText;
            }
        }
        string strActionText = string.Empty;
        protected ProgressInfo progressInfo = new ProgressInfo();
        public TaskInfo taskInfo = new TaskInfo();
        // Hiding a window shown by ShowDialog ends the dialog; it comes back as a plain window.
        protected bool isDialogEnded = false;
        #endregion attribute
        public delegate void OnCheckCancelsuccessful();
        #region method
        public ActionWindow() 
        { 
            IsNeedAskBeforeClose = true;
        }

        public void SetControl(ref TextBlock tb_ActionState)
        {
            this.tb_ActionState = tb_ActionState;
        }

        public virtual void TimerClock_Tick()
        {
            return;
        }

        public void CloseWindow(object sender, RoutedEventArgs args)//for timer close window
        {
            Close();
         }

        /// <summary>
        /// Closes without asking once the job has finished or been cancelled; otherwise a Yes
        /// cancels a running job, marks it cancelled and sets DialogResult true while the window is
        /// still shown as a dialog, and a No keeps the window open.
        /// </summary>
        public override bool IsClose()
        {
            bool returnvalue = false;

            if (actionProgress.isUIFinish || actionProgress.isCancel)
            {
                IsNeedAskBeforeClose = false;
                returnvalue = true;
            }
            else
            {
                System.Nullable<bool> result = CommonDialog.ShowYesNoDlg(string.Empty,
                  (string)TryFindResource("strAskCanel"), false, null, true);

                if (result == true)//if cancel confirmed
                {
                    if (actionProgress.isRunning==true)
                    {
                        CancelJob();//cancel the job
                    }
                    actionProgress.isCancel = true;
                    if (!isDialogEnded)
                    {
                        DialogResult = true;
                    }
                    // Cleared so the Closing event raised by setting DialogResult does not ask a
                    // second time.
                    IsNeedAskBeforeClose = false;
                    returnvalue = true;
                }
            }
            return returnvalue;
        }

        /// <summary>
        /// Cancel the running job
        /// </summary>
        public virtual void CancelJob()
        {
            if (actionProgress.CancelEngine())
            {
                ActionText = (string)TryFindResource("strTextCanceling");
                tb_ActionState.Text = ActionText;
            }
            return;
        }

        public virtual void SetProgressPercent(int nPercent)
        {
            actionProgress.ProgressPercent = nPercent;
        }

        protected void SetCanCelFailed()
        {
            actionProgress.isCancelOvertime = true;
            tb_ActionState.Text = (string)TryFindResource("strTextCancelFailed");
        }

        /// <summary>
        /// Does nothing once a cancel is already under way, so the question is not repeated; the
        /// result is always false.
        /// </summary>
        public bool Cancel()
        {
            bool returnvalue = false;
            if (actionProgress.isCancel)
            {
                return returnvalue;
            }
            System.Nullable<bool> result = CommonDialog.ShowYesNoDlg(string.Empty,
                (string)TryFindResource("strAskCanel"), false, null, true);

            if (result == true)//if cancel confirmed
            {
                CancelJob();//cancel the job
                return returnvalue;
            }
            else
            {
                return returnvalue;
            }
        }
        /// <summary>
        /// Check cancel result
        /// </summary>
        protected void _DoWorkCancelOvertime(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            ////if user want to cancel
            if (actionProgress.isCancel)
            {
                // wait up to 120 seconds for the job to finish
                for (int i =0;i<120;i++)
                {
                    if (actionProgress.isUIFinish)
                    {
                        break;
                    }
                    else
                    {
                        Thread.Sleep(1000);
                    }
                }
            }
            if (!actionProgress.isUIFinish)
            {
                actionProgress.isCancelOvertime = true;
                actionProgress.ClearEngine();
            }

        }

        /// <summary>
        /// start the backgroundworker for check cancel overtime
        /// </summary>
        protected void CheckCancelOvertime()
        {
            if (bwCheckEningeOvertime == null)
            {
                bwCheckEningeOvertime = new System.ComponentModel.BackgroundWorker();
            }
            bwCheckEningeOvertime.DoWork += new System.ComponentModel.DoWorkEventHandler(_DoWorkCancelOvertime);
            bwCheckEningeOvertime.RunWorkerAsync();
        }

        public virtual void DoComplete()
        {
            return;
        }

        public virtual void DoWork()
        {
            return;
        }

        /// <summary>
        /// Before the job starts or once it has finished, the button just closes with a true
        /// result; while it runs it asks to cancel.
        /// </summary>
        public void Clickbtn_Cancel(object sender, RoutedEventArgs e)//button cancel event
        {
            if (true == actionProgress.isUIFinish  || !actionProgress.isRunning)
            {
                DialogResult = true;
                return;
            }
            Cancel();
            
        }
        #endregion method
    }

    public partial class ActionDialog : ActionWindow
    {
        #region attribute

        protected  ScanAction scanDiscAction; //object for scan backup size

        private DiscCount DiscCountProy = new DiscCount();//Store projected number of discs.

        private AnimationClock aniClock;//animation clock

        ThicknessAnimation thicknessAnimation = new ThicknessAnimation();//define animation

        #endregion attribute

        #region method

        /// <summary>
        /// The scan action is the progress object for this dialog, so the cancel and close rules of
        /// ActionWindow act on the scan.
        /// </summary>
        public ActionDialog(ProjectInfo projectInfo)
        {
             InitializeComponent();
            RunTasksManager.isTaskRunning = true;
            scanDiscAction = new ScanAction(this);
            this.actionProgress = scanDiscAction;
            this.scanDiscAction.projectInfo = projectInfo;
            btn_Cancel.Focus();
            ShowInTaskbar = false;
            // Cancel is the default button and OK stays hidden; DoComplete closes the dialog
            // itself.
            btn_Cancel.IsDefault = true;
            btn_Cancel.Focus();
            btn_OK.Visibility = Visibility.Hidden;
            Loaded += Window_Loaded;
        }

        private void InitAnimation()//init animation
        {
            // Border thickness pulses from 1 to 3 over one second, back again, forever.
            thicknessAnimation.From = new Thickness(1);
            thicknessAnimation.To = new Thickness(3);
            thicknessAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(1000)); 
            thicknessAnimation.AutoReverse = true; 
            thicknessAnimation.RepeatBehavior = RepeatBehavior.Forever; 
            aniClock = thicknessAnimation.CreateClock(); 
        }
        private void DoneAnimation() //Stop animation
        {
            aniClock.Controller.Stop();
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Asking is turned off on load, so closing during the scan needs no confirmation;
            // OnClosed cancels the scan.
            IsNeedAskBeforeClose=false;
            DoWork();
        }

        /// <summary>
        /// Get backup size
        /// </summary>
        /// <returns>backup size</returns>
        public UInt64 GetBackupSize()
        {
            return this.scanDiscAction.BackupSize;
        }

        /// <summary>
        /// Return the count of projected number of discs encapsulated by the DiscCount object
        /// </summary>
        /// <returns>DiscCount object</returns>
        public DiscCount GetDiscCount()
        {
            // The same DiscCount object is cleared and refilled on every call, so a caller holding
            // an earlier result sees it change.
            DiscCountProy.Clear();

            Utils.GetDiscCount(GetBackupSize(), ref DiscCountProy);

            return DiscCountProy;
        }
        #endregion method

        private void btn_Click(object sender, RoutedEventArgs e)
        {
          }

        public override void DoWork()
        {
            // A scan cancelled before loading is never started.
            if (actionProgress.isCancel == true)
                return;
            SetControl(ref tbAskText);
            ActionText = Application.Current.TryFindResource( "strProcessing") as string;
            this.tbAskText.HorizontalAlignment = HorizontalAlignment.Center;
            actionProgress.SetUpEngineCallBack();
            // Start clears the finished state, so it comes before a scan that may end at once.
            actionProgress.Start(this);
            scanDiscAction.SetUpEngine();
        }

        /// <summary>
        /// Completion is detected by polling: the first tick that sees the engine finished but the
        /// UI not yet finished calls DoComplete once.
        /// </summary>
        public override void TimerClock_Tick()
        {
            string strNumberofTotal = Application.Current.TryFindResource("strNumberofTotal") as string;
            string mContent= string.Format(strNumberofTotal, actionProgress.discSpan.needDisc,
                                                                                                       actionProgress.discSpan.totalDisc);

            //if the backup clock is stop, call DoComplete()
            if (actionProgress.IsFinish == true && actionProgress.isUIFinish == false)
            {
                DoComplete();
            }
           
        }

        /// <summary>
        /// Finish the dialog and set its result.
        /// </summary>
        public override void DoComplete()
        {           
            // Set first: setting DialogResult closes the dialog, and OnClosed cancels only a scan
            // that is not finished.
            actionProgress.isUIFinish=true;
            tbAskText.Visibility = Visibility.Visible;
            btn_OK.IsEnabled = true;
            if (actionProgress.isCancel == true)
            {
                DialogResult = false;
                tbAskText.Text =  Application.Current.TryFindResource("strCanceled") as string;
            }
            else if (actionProgress.IsFailed == true)
            {
                DialogResult = false;
                tbAskText.Text = Application.Current.TryFindResource("Failed") as string;
            }
            else
            {
               DialogResult = true;
            }
            RunTasksManager.isTaskRunning = false;
            Close();
        }

        /// <summary>
        /// A close during the scan (title-bar X, Alt+F4) cancels it as Cancel does and finishes the
        /// dialog, so the poll no longer completes the closed dialog.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (!actionProgress.isUIFinish)
            {
                CancelJob();
                actionProgress.isUIFinish = true;
                RunTasksManager.isTaskRunning = false;
            }
            base.OnClosed(e);
        }
        /// <summary>
        /// Unlike the base, the cancelled flag is set even if CancelEngine fails, so the scan
        /// completes as cancelled.
        /// </summary>
        public override void CancelJob()
        {
            actionProgress.isCancel = true;
            actionProgress.CancelEngine();
        }
    }
}
