/*
 * Shows the progress and outcome of one backup or restore job and then runs an optional shutdown,
 * sleep or hibernate step. The constructor picks a BackupAction or RestoreAction, and the Loaded
 * handler builds the UI and starts it. Each TimerClock_Tick call pulls the engine's state into
 * progressInfo through GetProgressInfo, refreshes the compact or detailed view, and calls
 * DoComplete once the action is finished or its cancel timed out. DoComplete sets isUIFinish, so
 * later ticks show the result and may start a BackgroundWorker countdown of up to 60 seconds
 * before the post-action runs. While the job runs, the window can be hidden to a tray icon with
 * the main window hidden too; closing the window clears the RunTasksManager flags.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Media.Effects;
using System.Threading;
using Valletra.WPF.Windows.Interop;
using Microsoft.Win32;
using System.IO;
using BOT;


namespace BOT
{
    /// <summary>
    /// the window to show what action is doing
    /// </summary>
    public partial class NotifyWindow : ActionWindow
    {
        /// <summary>
        /// Returns null if the running Application is not the App class, so every resource lookup
        /// through it assumes App is current.
        /// </summary>
        private App MainApp
        {
            get { return Application.Current as App; }
        }

        #region delcare

        /// <summary>
        /// Number of one-second iterations the countdown worker runs before the post-action may
        /// fire.
        /// </summary>
        private const int maxWaitBeforePostAction = 60;

        /// <summary>
        /// Seconds left before the post-action. The worker thread decrements it and the UI thread
        /// reads it or forces it to 0 when the checkbox is cleared. The completion handler runs the
        /// post-action only when it is exactly 0.
        /// </summary>
        private int countdown = 60;

        /// <summary>
        /// True while the detailed grid is shown. SetProgressInfo refreshes the detail labels only
        /// when this is set.
        /// </summary>
        private bool isDetail;

        /// <summary>
        /// Set in OnClosed so that ShowWindow never calls Show on a window that has already been
        /// closed.
        /// </summary>
        private bool isClosed;

        /// <summary>
        /// is closed by reboot or close manually, that if reboot, still care this bit 
        /// </summary>
        public bool EndResult { get; set; }

        /// <summary>
        /// Tray icon used while the window is hidden. It is created in InitializeNotifyIcon and
        /// stays invisible until ShowNotifyIcon(true).
        /// </summary>
        private System.Windows.Forms.NotifyIcon notifyIcon;

        /// <summary>
        /// for the countdown display
        /// </summary>
        private System.ComponentModel.BackgroundWorker bwWorker;

        #endregion

        #region init

        /// <summary>
        /// The task's isBackup flag fixes the action type and ActionText for the window's lifetime.
        /// ActionText is later inserted into the "canceling" message by CancelJob.
        /// </summary>
        public NotifyWindow(TaskInfo taskInfo)
        {
            InitializeComponent();           

            this.taskInfo = taskInfo;

            if (taskInfo.isBackup)
            {
                actionProgress = new BackupAction(this);
                ActionText = MainApp.Resources["strTextBackup"] as string;
            }
            else
            {
                actionProgress = new RestoreAction(this);
                ActionText = MainApp.Resources["strTextRestor"] as string;
            }

            // The UI setup and the engine start wait for Loaded, so the named controls from the
            // XAML are ready before anything is written to them.
            Loaded += NotifyWindow_Loaded;
        }

        void NotifyWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // InitUI and LessInfo run before Start, so the header text and post-action checkbox
            // are set before the engine begins reporting.
            InitUI();
            LessInfo();
            actionProgress.Start(this);

            this.SetControl(ref tb_Backup);

            // Shows whatever percent progressInfo already holds, before the first tick has fetched
            // fresh data.
            this.SetProgressPercent(progressInfo.info.progressPercent);

            Less_Details();
            InitializeNotifyIcon();

            // The per-disc remaining-time line only makes sense when the destination is optical.
            // LessInfo later collapses it again while its text is empty.
            if (actionProgress.IsOpticalOfDest)
            {
                tb_CurDisctimeReming.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                tb_CurDisctimeReming.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Puts the window into its "in progress" state. The countdown text and verify button stay
        /// collapsed until the job has finished.
        /// </summary>
        private void InitUI()
        {
            if (taskInfo.isBackup)
            {
                this.tb_Backup.Text = MainApp.Resources["strTextBackuping_up"] as string;
            }
            else
            {
                this.tb_Backup.Text = MainApp.Resources["strTextRestoring"] as string;
            }

            this.tbLeftSeconds.Visibility = System.Windows.Visibility.Collapsed;
            this.btn_Verify.Visibility = System.Windows.Visibility.Collapsed;
            // Hidden rather than Collapsed, so the file-count labels keep their layout space but
            // never show for tasks with isDR set.
            if (taskInfo.isDR)
            {
                this.tb_Filescopyed.Visibility = System.Windows.Visibility.Hidden;
                this.tb_Filesremaining.Visibility = System.Windows.Visibility.Hidden;
            }

            UpdatePostActionUI();
        }
        #endregion

        #region UI

        /// <summary>
        /// update the UI related to PostAction
        /// </summary>
        public void UpdatePostActionControl(ushort inPostAction)
        {
            // The ushort is cast to ShutdownPCType. Only the shutdown, sleep and hibernate values
            // change the label; any other value leaves the previous text in place.
            if (ShutdownPCType.ShutdownComputer == (ShutdownPCType)inPostAction)
            {
                tbDoPostAction.Text = TryFindResource("strShutDownComputer") as string;
            }
            else if (ShutdownPCType.SleepComputer == (ShutdownPCType)inPostAction)
            {
                tbDoPostAction.Text = TryFindResource("strSleepMode") as string;
            }
            else if (ShutdownPCType.HibernateComputer == (ShutdownPCType)inPostAction)
            {
                tbDoPostAction.Text = TryFindResource("strHibernateMode") as string;
            }

            // Any nonzero value shows the checkbox already checked. Zero unchecks it and hides it
            // while keeping its space, which is how DoComplete and DoPostAction switch the
            // post-action off.
            if (inPostAction > 0)
            {
                chxDoPostAction.IsChecked = true;
                chxDoPostAction.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                chxDoPostAction.IsChecked = false;
                chxDoPostAction.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Chooses the source of the post-action setting. Scheduled backups use the project's
        /// shutdown field, manual backups use taskInfo.ShutdownAfterBackup, and restores always
        /// pass 0 so no post-action is offered.
        /// </summary>
        public void UpdatePostActionUI()
        {
            if (taskInfo.isBackup)
            {
                if (taskInfo.IsSchedule)
                {
                    this.UpdatePostActionControl(taskInfo.projectInfo.prjDesc.shutdown);
                }
                else
                {
                    this.UpdatePostActionControl(taskInfo.ShutdownAfterBackup);
                }
            }
            else
            {
                this.UpdatePostActionControl(0);
            }
        }

        private void SetProgressInfo()
        {
            // Only a return value of 0 counts as fresh data. On any other value the previous
            // display is left unchanged for this tick.
            if (actionProgress.GetProgressInfo(ref progressInfo) == 0)
            {
                //restore back on track
                if (taskInfo.isDR && !taskInfo.isBackup)
                {
                    string strtextRestore = MainApp.Resources["strTextRestoring"] as string;
                    string strVeri = MainApp.Resources["strBOTText_STATUS_VERIFYING"] as string;
                    string strtext;      
                    if (progressInfo.info.isFullRestore)
                    {                    
                        // With progressType 6 the engine percent is scaled by 0.3. For example, 50
                        // shows as 15. Any other type is scaled by 0.7, so 50 shows as 35.
                        if (progressInfo.info.progressType == 6u)
                        {
                            strVeri = MainApp.Resources["strProgress_phase_verify"] as string;
                            strtext = strVeri;
                            this.SetProgressPercent((uint)(progressInfo.info.progressPercent * 0.3));
                        }
                        else
                        {
                            strtext = strtextRestore;
                            this.SetProgressPercent((uint)(progressInfo.info.progressPercent * 0.7));
                        }

                    }
                    else
                    {
                        // With progressType 7 the bar shows 70 plus a tenth of the percent, so 50
                        // shows as 75. Otherwise it shows 80 plus a fifth, so 50 shows as 90.
                        if (progressInfo.info.progressType == 7u)
                        {
                            strVeri = MainApp.Resources["strProgress_phase_increment_verify"] as string;
                            this.SetProgressPercent((uint)(progressInfo.info.progressPercent * 0.1) + 70);
                            strtext = strVeri;
                        }
                        else
                        {
                            strtext = strtextRestore;
                            this.SetProgressPercent((uint)(progressInfo.info.progressPercent * 0.2) + 80);
                        }

                    }
                    tb_Backup.Text = strtext;
                }
                else
                {
                    // Backups and non-DR restores show the engine percent unchanged.
                    this.SetProgressPercent(progressInfo.info.progressPercent);
                }
                
                LessInfo();
                SetWindowTiltle();
                // Detail labels are updated only while the detailed view is open. More_Details
                // fills them at once when the user switches.
                if (isDetail)
                {
                    SetDetailInfo();
                }
            }
        }

        /// <summary>
        /// Called repeatedly for the life of the window. Once isUIFinish is true, each call takes
        /// the early branch and the progress path below is skipped.
        /// </summary>
        public override void TimerClock_Tick()
        {
            if (actionProgress.isUIFinish)
            {
                // Calling with ES_CONTINUOUS alone clears the thread's earlier system-required
                // state in the Windows API, so the machine may sleep again after the job.
                Win32.SetThreadExecutionState(Win32.EXECUTION_STATE.ES_CONTINUOUS);
                ShowVerifyBtnIfDestisOptical();
                ShowCountDown();
                // ShowWindow forces the window visible because the action is finished, which
                // brings a job that ran while hidden to the tray back into view.
                ShowWindow(true);
                ((MainWindow)(Application.Current.MainWindow)).IsEnabled = true;
                return;
            }

            // The resume flag is cleared before it is acted on, so one resume event cancels at
            // most once. A job that already finished is left alone.
            if (RunTasksManager.IsPowerModesResume)
            {
                RunTasksManager.IsPowerModesResume = false;
                if (!actionProgress.IsFinish)
                {
                    CancelJob();
                }
            }

            SetProgressInfo();
            // isCancelOvertime also leads to DoComplete, so a cancel that never completes still
            // reaches a final UI state and shows the cancel-failed message.
            if (actionProgress.IsFinish || actionProgress.isCancelOvertime)
            {
                ShowNotifyIcon(false);
                DoComplete();
            }

            // Test-mode hook that injects an error when the displayed progress is exactly 20
            // percent.
            if ((App.sTestMode) && 20 == progressInfo.info.progressPercent)
            {
                actionProgress.ShowErrorOnTestMode();
            }

        }

        /// <summary>
        /// press left mouse can drag the window
        /// </summary>
        private void DragWindow(object sender, MouseButtonEventArgs args)
        {
            this.DragMove();
        }

        /// <summary>
        /// A restore that has a nonzero projectId also gets the backup-progress title. The chosen
        /// resource string is used as a format with the percent as argument 0.
        /// </summary>
        private void SetWindowTiltle()
        {
            string strTitle = null;
            if (taskInfo.isBackup || 0 != taskInfo.projectId)
            {
                strTitle = MainApp.Resources["strTextBackupProgress"] as string;
            }
            else
            {
                strTitle = MainApp.Resources["strTextRestoreProgress"] as string;
            }

            strTitle = string.Format(strTitle, progressInfo.info.progressPercent);
            Title = strTitle;
        }

        /// <summary>
        /// Passes the formatted byte count as argument 0 and an empty string as argument 1, so the
        /// resource format may contain a second placeholder that ends up blank.
        /// </summary>
        private string FormatBytesInFriendlyString(object formatResourceKey, UInt64 bytes)
        {
            string numberPart = Utils.FormatByteCount(bytes);
            string suffix = TryFindResource(formatResourceKey) as string;
            return String.Format(suffix, numberPart, "");
        }

        /// <summary>
        /// more details on progress
        /// </summary>
        private void SetDetailInfo()
        {
            string strFormat;
            // The copying and copied lines appear only when the engine supplied a non-empty name.
            // They show the parent path of that file, not the file itself.
            if ( ( null != progressInfo.info.copyingFileName ) && (progressInfo.info.copyingFileName.Length > 0 ) )
            {
                strFormat = MainApp.Resources["strTextCopyingFileName"] as string;
                tb_copyingfilename.Text = String.Format(strFormat, Utils.GetParentPath(progressInfo.info.copyingFileName));
                tb_copyingfilename.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                tb_copyingfilename.Visibility = System.Windows.Visibility.Collapsed;
            }            

            if ((null != progressInfo.info.copyedFileName) && (progressInfo.info.copyedFileName.Length > 0))
            {
                strFormat = MainApp.Resources["strTextcopiedFileName"] as string;
                tb_copyedfilename.Text = String.Format(strFormat, Utils.GetParentPath(progressInfo.info.copyedFileName));
                tb_copyedfilename.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                tb_copyedfilename.Visibility = System.Windows.Visibility.Collapsed;
            }

            strFormat = TryFindResource("strTextTimespent") as string;
            // Only the Hours, Minutes and Seconds components of dtTimeSpent are passed to the
            // format.
            tb_Timespent.Text = string.Format(strFormat, progressInfo.dtTimeSpent.Hours, progressInfo.dtTimeSpent.Minutes, progressInfo.dtTimeSpent.Seconds);

            strFormat = TryFindResource("strTextCurrentrate") as string;
            tb_Currentrat.Text = string.Format(strFormat, progressInfo.strCurRate);

            strFormat = TryFindResource("strTextCopyfrom") as string;
            // The source is reduced to its last path component, while the destination at 332 is
            // shown in full.
            tb_Copyfrom.Text = string.Format(strFormat, Utils.GetLowestPathComponent(progressInfo.info.copyFrom));

            strFormat = TryFindResource("strTextCopyingto") as string;
            tb_Copyingto.Text = string.Format(strFormat, progressInfo.info.copyTo);

            strFormat = TryFindResource("strTextFilescopied") as string;
            tb_Filescopyed.Text = string.Format(strFormat, this.progressInfo.info.fileCopyed);

            strFormat = TryFindResource("strTextFilesremaining") as string;
            tb_Filesremaining.Text = string.Format(strFormat, this.progressInfo.info.fileRemaining);

            // Byte counts go through FormatBytesInFriendlyString, so the resource format receives
            // a human-readable size instead of the raw UInt64.
            tb_Bytescopyed.Text = this.FormatBytesInFriendlyString("strTextBytescopied",
                                                progressInfo.info.bytesCopyed);

            tb_Bytesremaining.Text = this.FormatBytesInFriendlyString("strTextBytesremaining",
                                                    progressInfo.info.bytesRemaining);
        }

        /// <summary>
        /// Refreshes the compact view. The remaining-time text comes from the action object and is
        /// written to both tb_timeReming and tb_timeReming_1 so the two stay the same.
        /// </summary>
        private void LessInfo()
        {
            string strTimeRemaining = null;            

            string strformat = TryFindResource("strTextTimeRemaining") as String;
            string strtime = actionProgress.GetTimeRemaining();
            strTimeRemaining = String.Format(strformat, strtime);
            
            // The drive-info and speed labels are collapsed for non-optical destinations. Nothing
            // here makes them visible again.
            if (!actionProgress.IsOpticalOfDest)
            {
                tb_DriveInfo_1.Visibility = System.Windows.Visibility.Collapsed;
                tb_Speed_1.Visibility = System.Windows.Visibility.Collapsed;
            }
            
            tb_timeReming_1.Text = tb_timeReming.Text = strTimeRemaining;
            tb_CurDisctimeReming.Text = actionProgress.GetCurDiscTimeRemaining();
            // For optical destinations the per-disc line is shown only while
            // GetCurDiscTimeRemaining returns non-empty text.
            if (actionProgress.IsOpticalOfDest)
            {
                if (tb_CurDisctimeReming.Text.Length > 0)
                {
                    tb_CurDisctimeReming.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    tb_CurDisctimeReming.Visibility = System.Windows.Visibility.Collapsed;
                }
            }            
        }
        /// <summary>
        /// Writes the percent text and sets both gt1 and gt2 offsets to the same fraction, so 45
        /// gives "45%" and an offset of 0.45.
        /// </summary>
        private void SetProgressPercent(UInt32 nPercent)
        {
            tb_progressPercent.Text = nPercent.ToString() + "%";
            if (nPercent >= 0)
            {
                this.gt1.Offset = nPercent/100.0;
                this.gt2.Offset = nPercent/100.0;
            }
        }
        private void SetNeedRecoveryDiscForCALTETIX()
        {
            // The recovery-disc notice applies only when the CALTETIX-only configuration is
            // enabled.
            if (!PConfig.IsEnableCALTETIXOnly())
            {
                return;
            }

            // Only entire-computer and disaster-recovery projects get the recovery-disc notice.
            if (taskInfo.projectInfo.prjDesc.projType == (int)BOTEngineWrapper.ProjectType_Interop.EntireComputer
                || taskInfo.projectInfo.prjDesc.projType == (int)BOTEngineWrapper.ProjectType_Interop.DisasterRecovery)
            {
                // The notice replaces the remaining-time text that DoComplete has just cleared,
                // and it makes the line visible again after DoComplete hid it.
                tb_timeReming.Text = MainApp.Resources["strNeedRecoveryDiscForCALTETIX"] as string;
                tb_timeReming.Visibility = System.Windows.Visibility.Visible;
                tb_timeReming_1.Text = tb_timeReming.Text;
            }
        }
        /// <summary>
        /// Switches the window to its final state. The isUIFinish guard lets this run once, even
        /// though TimerClock_Tick keeps calling it while the action reports finished.
        /// </summary>
        public override void DoComplete()
        {
            if (actionProgress.isUIFinish)
            {
                return;
            }

            // Returns to the compact view and clears the remaining-time lines before one of the
            // outcome branches fills them.
            Less_Details();
            ShowLessControls(true);
            tb_timeReming.Visibility = System.Windows.Visibility.Hidden;
            tb_timeReming.Text = "";
            tb_timeReming_1.Text = "";

            // A cancel that timed out takes its own path. It removes the post-action and shows the
            // cancel-failed state without setting a result message.
            if (actionProgress.isCancelOvertime)
            {
                UpdatePostActionControl(0);
                SetCanCelFailed();
            }
            else
            {
                string strtext;
                // Outcomes are checked in order: cancelled, then succeeded, then failed. Cancel
                // and failure both blank the percent and hide the post-action checkbox so nothing
                // runs afterwards.
                if (actionProgress.isCancel)
                {
                    UpdatePostActionControl(0);
                    SetProgressPercent(0);
                    tb_progressPercent.Text = "";
                    strtext = MainApp.Resources["strBOTError_OptCanceled"] as string;
                }
                else if (!actionProgress.IsFailed)
                {
                    // progressInfo is set to 100 as well, so the SetWindowTiltle call below shows
                    // 100 percent even if the engine's last report was lower.
                    progressInfo.info.progressPercent = 100;
                    SetProgressPercent(100);
                    tb_timeReming.Text = "";
                    tb_timeReming_1.Text = "";

                    if (taskInfo.isBackup)
                    {
                        strtext = MainApp.Resources["strTextBackupComplete"] as string;
                        SetNeedRecoveryDiscForCALTETIX();
                    }
                    else
                    {
                        strtext = MainApp.Resources["strTextRestoreComplete"] as string;
                    }
                }
                else
                {
                    UpdatePostActionControl(0);
                    SetProgressPercent(0);
                    tb_progressPercent.Text = "";
                    if (taskInfo.isBackup)
                    {
                        strtext = MainApp.Resources["strBOTError_BACKUP_GENERIC"] as string;
                    }
                    else
                    {
                        strtext = MainApp.Resources["strBOTError_RESTORE_GENERIC"] as string;
                    }
                }

                // On failure, the line under the header shows the message looked up by the
                // action's error key, in addition to the generic failure header.
                if (actionProgress.IsFailed)
                {
                    tb_timeReming.Text = MainApp.Resources[actionProgress.errorInfo.strkey] as string;
                    tb_timeReming.Visibility = System.Windows.Visibility.Visible;
                    tb_timeReming_1.Text = tb_timeReming.Text;
                }
                // The resource strings hold a literal backslash-r backslash-n sequence, which is
                // turned into a real line break here.
                tb_Backup.Text = strtext.Replace("\\r\\n", System.Environment.NewLine);
                SetWindowTiltle();
                actionProgress.isUIFinish = true;
            }

            // Hiding these buttons leaves Cancel, now labelled Close, as the only way out. The
            // isUIFinish assignment below also covers the cancel-timeout branch.
            btn_HideProgress.Visibility = System.Windows.Visibility.Hidden;
            btn_Detail.Visibility = System.Windows.Visibility.Hidden;

            this.ShowCloseButton(true, true);
            actionProgress.isUIFinish = true;
        }

        /// <summary>
        /// Shows the verify button only after a successful, uncancelled backup to an optical
        /// destination under the CALTETIX-only configuration. A non-empty destination list is
        /// required because Hyperlink_Click opens destination[0].
        /// </summary>
        private void ShowVerifyBtnIfDestisOptical()
        {
            if (PConfig.IsEnableCALTETIXOnly()
                && taskInfo.isBackup
                && actionProgress.IsOpticalOfDest 
                && actionProgress.IsFinish
                && !actionProgress.IsFailed
                && !actionProgress.isCancel
                && taskInfo.projectInfo.prjDesc.destination.Length > 0
                )
            {
                btn_Verify.Visibility = System.Windows.Visibility.Visible;
            }
        }
        #endregion
      
        #region Countdown Thread
            /// <summary>
            /// Active another thread to countdown
            /// </summary>
        private void StartCountdownThread()
        {
            bwWorker = new System.ComponentModel.BackgroundWorker();
            bwWorker.WorkerSupportsCancellation = true;
            bwWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(_DoWork);
            bwWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(bw_ProgressChanged);
            bwWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            bwWorker.WorkerReportsProgress = true;
            if (!bwWorker.IsBusy)
            {
                bwWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on a pool thread. Each pass decrements countdown, reports it, and sleeps one
        /// second, so after 60 passes countdown reaches 0 and completion fires the post-action.
        /// </summary>
        private void _DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            System.ComponentModel.BackgroundWorker worker = sender as System.ComponentModel.BackgroundWorker;
            for (int i = 0; i < maxWaitBeforePostAction; i++)
            {
                if (worker.CancellationPending == true)
                {
                    e.Cancel = true;
                    break;
                }
                else
                {
                    // If EndResult is already true, the loop stops early. countdown is then
                    // usually above 0, so the completion handler does not run the post-action.
                    if (EndResult)
                    {
                        break;
                    }
                    if (countdown >= 1)
                    {
                        countdown--;
                    }
                    worker.ReportProgress(countdown);
                    System.Threading.Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, here the UI thread, so
        /// SetAfterSeconds may touch the controls.
        /// </summary>
        private void bw_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            SetAfterSeconds();
        }

        /// <summary>
        /// The post-action runs only if countdown is 0. When the checkbox was cleared, countdown is
        /// also 0, but DoPostAction then finds the box unchecked and does nothing.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (countdown == 0)
            {                
                EndResult = true;
                DoPostAction();
            }
        }

        /// <summary>
        /// At 0 the label is collapsed, but its text is still updated with the count.
        /// </summary>
        private void SetAfterSeconds()
        {
            if (0 >= countdown)
            {
                this.tbLeftSeconds.Visibility = System.Windows.Visibility.Collapsed;
            }
           
            String strFormat = System.Windows.Application.Current.TryFindResource("strAfterSeconds") as String;
            String strAfterSeconds = String.Format(strFormat, countdown);
            this.tbLeftSeconds.Text = strAfterSeconds;                      
        }

        /// <summary>
        /// Returns true only for a backup that was not cancelled, did not fail and did not time out
        /// while cancelling, with the checkbox checked and a nonzero setting in either the
        /// project's shutdown field or ShutdownAfterBackup.
        /// </summary>
        private bool IsNeedShutDown()
        {
            bool isNeedPostAction = false;
            if (!actionProgress.isCancelOvertime && !actionProgress.IsFailed && !actionProgress.isCancel)
            {
                if (chxDoPostAction.IsChecked == true && taskInfo.isBackup)
                {
                    if (taskInfo.IsSchedule && taskInfo.projectInfo.prjDesc.shutdown > 0)
                    {
                        isNeedPostAction = true;
                    }
                    if (taskInfo.ShutdownAfterBackup > 0)
                    {
                        isNeedPostAction = true;
                    }
                }
            }
            return isNeedPostAction;
        }
        private bool DoPostAction()
        {

            if (IsNeedShutDown())
            {
                // The checkbox is hidden and the thread pauses 100 ms before ShutDownPC is called.
                // The shutdown type uses the same source that UpdatePostActionUI chose.
                UpdatePostActionControl(0);
                System.Threading.Thread.Sleep(100);
                if (taskInfo.IsSchedule)
                {
                    ProjectManager.TheOnlyManager.ShutDownPC((ShutdownPCType)taskInfo.projectInfo.prjDesc.shutdown);
                }
                else
                {
                    ProjectManager.TheOnlyManager.ShutDownPC((ShutdownPCType)taskInfo.ShutdownAfterBackup);
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// When a post-action is due, shows the seconds label and starts the countdown. Otherwise a
        /// scheduled task pauses the calling thread one second and closes itself, while a manual
        /// task waits for the user.
        /// </summary>
        private void ShowCountDown()
        {
            if (IsNeedShutDown())
            {
                tbLeftSeconds.Visibility = System.Windows.Visibility.Visible;
                SetAfterSeconds();
                this.StartCountdownThread();
            }
            else
            {
                if (taskInfo.IsSchedule)
                {
                    Thread.Sleep(1000);
                    CloseWindowAndDoneTask();
                }
            }
        }
        #endregion

        #region Control UI and Operate
        /// <summary>
        /// isClose relabels Cancel as Close and hides the hide-progress button. isEnabled controls
        /// whether that button can be clicked and gets keyboard focus.
        /// </summary>
        private void ShowCloseButton(bool isClose, bool isEnabled)
        {
            if (isClose)
            {
                btn_Cancel.Content = TryFindResource("strBtnClose") as string;
                btn_HideProgress.Visibility = System.Windows.Visibility.Hidden;
            }
            btn_Cancel.IsEnabled = isEnabled;
            if (isEnabled)
            {
                btn_Cancel.Focus();
            }
        }

        /// <summary>
        /// The icon is read from the packed BOT.ico resource and is not visible until
        /// ShowNotifyIcon(true). A left or right click opens the popup's context menu at the mouse.
        /// </summary>
        private void InitializeNotifyIcon()
        {
            System.ComponentModel.IContainer components = new System.ComponentModel.Container();
            notifyIcon = new System.Windows.Forms.NotifyIcon(components);
            System.Uri iconUri = new System.Uri("pack://application:,,,/Images/BOT.ico");
            notifyIcon.Icon = new System.Drawing.Icon(Application.GetResourceStream(iconUri).Stream);
            notifyIcon.MouseUp += new System.Windows.Forms.MouseEventHandler(NotifyIcon_MouseUp); 
        }

        /// <summary>
        /// Minimizing hides this window and the main window instead of leaving them minimized.
        /// ShowWindow(false) shows the tray icon, unless the action is already finished or
        /// cancelled.
        /// </summary>
        protected override void OnStateChanged(EventArgs e)
        {
            if (WindowState == WindowState.Minimized)
            {
                ShowWindow(false);
            }
            base.OnStateChanged(e);
        }

        private void ShowNotifyIcon(bool bShow)
        {
            notifyIcon.Visible = bShow;
        }

        private void NotifyIcon_MouseUp(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left || e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                popup.Placement = System.Windows.Controls.Primitives.PlacementMode.Mouse;
                popup.ContextMenu.PlacementTarget = sender as System.Windows.UIElement;
                popup.ContextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// The tray menu entry brings the window back in its compact view.
        /// </summary>
        private void MenuItemGetInfomation_Click(Object sender, RoutedEventArgs e)
        {
            Less_Details();
            ShowWindow(true);
        }

        /// <summary>
        /// bShow is forced to true after finish or cancel, so a finished job cannot be hidden.
        /// While the window is shown, the main window is disabled, and the tray icon is visible
        /// only while the job is still running.
        /// </summary>
        public void ShowWindow(bool bShow)
        {
            if (actionProgress.IsFinish || actionProgress.isCancel)
            {
                bShow = true;
            }

            MainWindow mw = Application.Current.MainWindow as MainWindow;
            if (bShow)
            {
                mw.IsEnabled = false;
                mw.Show();
                // A window that the countdown has closed is not shown again.
                if (this.Visibility == System.Windows.Visibility.Hidden && !isClosed)
                {
                    // Owner is set after Show, and this window leaves the taskbar so that only the
                    // main window has a taskbar entry.
                    this.Show();
                    this.Owner = mw;
                    this.ShowInTaskbar = false;
                    mw.ShowInTaskbar = true;
                }
            }
            else
            {
                // Hiding also sets the base class's isDialogEnded flag before both windows are
                // hidden.
                isDialogEnded = true;
                this.Hide();
                mw.Hide();
            }

            if (actionProgress.IsFinish || actionProgress.isCancel)
            {
                ShowNotifyIcon(false);
            }
            else
            {
                ShowNotifyIcon(true);
            }
        }

        /// <summary>
        /// The guard makes repeated cancels, or a cancel after finish, do nothing. isCancel is set
        /// before CancelEngine so later ticks and ShowWindow already see the job as cancelled.
        /// </summary>
        public override void CancelJob()
        {
            if (actionProgress.isCancel || actionProgress.IsFinish)
            {
                return;
            }

            MainWindow mw = Application.Current.MainWindow as MainWindow;
            actionProgress.isCancel = true;            
            this.ShowCloseButton(true, false);
            this.btn_Detail.IsEnabled = false;
            this.btn_Cancel.IsEnabled = false;

            // If the engine accepts the cancel, the header shows the canceling text with
            // ActionText, and DoComplete produces the final state on a later tick. Otherwise the
            // cancel-failed state is shown at once.
            if (actionProgress.CancelEngine())
            {
                string strFormat;
                strFormat = (string)TryFindResource("strTextCanceling");
                tb_Backup.Text = string.Format(strFormat, ActionText);
            }
            else
            {
                SetCanCelFailed();
            }

            ShowWindow(true);
            ShowNotifyIcon(false);
            // The main window is re-enabled here, after ShowWindow(true) disabled it.
            mw.IsEnabled = true;            
        }

        /// <summary>
        /// Acts only when the box has just been cleared. It stops the countdown and sets countdown
        /// to 0, which hides the seconds label.
        /// </summary>
        private void OnClickPostActionChx(object sender, RoutedEventArgs e)
        {
            if (chxDoPostAction.IsChecked != false)
            {
                return;
            }

            if (bwWorker != null && bwWorker.WorkerSupportsCancellation && countdown > 0)
            {
                bwWorker.CancelAsync();
                countdown = 0;
                SetAfterSeconds();
            }
        }

        /// <summary>
        /// After the job ends, this button is Close. It stops the countdown and runs DoPostAction
        /// at once, so closing with the box still checked performs the post-action without waiting.
        /// Before that, it cancels the job.
        /// </summary>
        private void OnCloseAndCancel(object sender, RoutedEventArgs e)
        {
            if (true == actionProgress.isUIFinish || actionProgress.isCancelOvertime)
            {
                ShowNotifyIcon(false);
                MainWindow mw = Application.Current.MainWindow as MainWindow;
                mw.IsEnabled = true;                
                if (bwWorker != null && bwWorker.WorkerSupportsCancellation)
                {
                    bwWorker.CancelAsync();
                }
                DoPostAction();
                this.Close();
            }
            else
            {
                Cancel();
            }
        }

        /// <summary>
        /// After completion, hiding just closes the window. While running, it moves the job to the
        /// tray icon.
        /// </summary>
        private void OnHideProgress(object sender, RoutedEventArgs e)
        {
            if (actionProgress.isUIFinish || actionProgress.isCancelOvertime)
            {
                ShowNotifyIcon(false);
                MainWindow mw = Application.Current.MainWindow as MainWindow;
                mw.IsEnabled = true;    
                this.Close();
            }
            else
            {
                ShowNotifyIcon(true);
                ShowWindow(false);
            }
        }

        /// <summary>
        /// like a check box
        /// </summary>
        private void OnDetails(object sender, RoutedEventArgs e)
        {
            if (isDetail)
            {
                Less_Details();
            }
            else
            {
                More_Details();
            }
        }

        /// <summary>
        /// The progress window is closed before the verify dialog opens modally over the main
        /// window for the first destination.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            CloseWindowAndDoneTask();

            VerifyToolDlg vftlDlg = new VerifyToolDlg(taskInfo.projectInfo.prjDesc.destination[0]);
            vftlDlg.Owner = Application.Current.MainWindow as MainWindow;
            vftlDlg.ShowInTaskbar = false;
            vftlDlg.ShowDialog();
        }

        /// <summary>
        /// hide the detail infomation
        /// </summary>
        private void Less_Details()
        {
            isDetail = false;
            if (taskInfo.isBackup)
            {
                tb_Backup.Text = MainApp.Resources["strTextBackuping_up"] as string;
            }
            else
            {
                tb_Backup.Text = MainApp.Resources["strTextRestoring"] as string;
            }
            ShowDetailControls(false);
            ShowLessControls(true);
            ChangeDetailLinkText();
        }

        /// <summary>
        /// The link always offers the opposite of the current view: "less" while details are shown,
        /// "more" while they are hidden.
        /// </summary>
        private void ChangeDetailLinkText()
        {
            string str = null;
            if (isDetail)
            {
                str = (string)TryFindResource("strHyperlinkLessDetails");
            }
            else
            {
                str = TryFindResource("strHyperlinkMoreDetails") as string;
            }
            this.btn_Detail.Content = str;
        }

        /// <summary>
        /// show the detail infomation
        /// </summary>
        private void More_Details()
        {
            isDetail = true;
            tb_Backup.Text = (string)TryFindResource("strTextActivates_Log");
            ShowDetailControls(true);
            ShowLessControls(false);
            ChangeDetailLinkText();

            // To avoid information missing when shift from hide detail to show detail
            SetDetailInfo();
        }

        /// <summary>
        /// less infomation has those control visibility
        /// </summary>
        private void ShowLessControls(bool bShow)
        {
            Visibility v = System.Windows.Visibility.Visible;
            if (bShow == false)
            {
                v = System.Windows.Visibility.Collapsed;
            }

            gridLess.Visibility = v;        
        }

        /// <summary>
        /// detail infomation has those control visibility
        /// </summary>
        private void ShowDetailControls(bool bShow)
        {
            Visibility v = System.Windows.Visibility.Visible;
            if (bShow == false)
            {
                v = System.Windows.Visibility.Collapsed;
            }

            gridDetail.Visibility = v;            
        }

        /// <summary>
        /// Releases the keep-awake state and re-enables the main window before closing, and closing
        /// triggers OnClosed to clear the task flags.
        /// </summary>
        private void CloseWindowAndDoneTask()
        {            
            Win32.SetThreadExecutionState(Win32.EXECUTION_STATE.ES_CONTINUOUS);
            ((MainWindow)Application.Current.MainWindow).IsEnabled = true;

            this.Close();
        }

        /// <summary>
        /// Clears the running-task and resume flags so the next job starts clean, whichever way
        /// the window closes.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            // ShowWindow checks isClosed so the countdown or a late tray click cannot show this
            // window again.
            isClosed = true;
            RunTasksManager.isTaskRunning = false;
            RunTasksManager.IsPowerModesResume = false;
            base.OnClosed(e);
        }
        #endregion
    }
}
