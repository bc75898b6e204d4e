/*
 * A progress dialog that frees disk space in one of two modes chosen at construction. With
 * isRemoveAllIRpoint false it drives a FreeSpaceAction: each TimerClock_Tick starts the deletion
 * of the backup set given through SetFreeSpacePrjectIDTimeStamp on first entry, copies
 * ProgressPercent to the bar and calls DoComplete once the action finishes. With it true the
 * window is borderless, its buttons are hidden, and a BackgroundWorker turns IR off through
 * ProjectManager and closes the dialog on completion. Closing is guarded by IsNeedAskBeforeClose
 * until DialogResult is true.
 */
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using BOTEngineWrapper;


namespace BOT
{
    /// <summary>
    /// Interaction logic for FreeSpaceDialog.xaml
    /// </summary>
    public partial class FreeSpaceDialog : ActionWindow
    {
        /// <summary>
        /// freeSpaceAction and actionProgress are assigned only in the delete-set mode; the other
        /// mode uses bwWorker instead.
        /// </summary>
        public FreeSpaceDialog(bool isRemoveAllIRpoint)
        {
            InitializeComponent();
            IsRemoveAllIRpoint = isRemoveAllIRpoint;
            if (!isRemoveAllIRpoint)
            {
                freeSpaceAction = new FreeSpaceAction();
                this.actionProgress = this.freeSpaceAction;
            }
            else
                this.WindowStyle = WindowStyle.None;

            this.Loaded += new System.Windows.RoutedEventHandler(Window_Loaded);
        }

        #region private member
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsRemoveAllIRpoint)
            {
                btn_OK.Visibility = Visibility.Collapsed;
                btn_Cancel.Visibility = Visibility.Collapsed;
                // Both are hidden because the dialog closes itself when the worker finishes.
                StartDeleteIRAllProject();
            }
            else
                StartDeleteProject();

        }
        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Setting DialogResult closes the dialog, and WindowClosing lets it close because the
        /// result is true.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.DialogResult = true;
        }
        /// <summary>
        /// Runs on the worker thread.
        /// </summary>
        void _DoWork(object sender, DoWorkEventArgs e)
        {
            BOT.ProjectManager.TheOnlyManager.IrEnable(false);
        }

        public bool IsHasOldSet { get; set; }
        public bool IsRemoveAllIRpoint { get; set; }
        public OldestRBackupSetInfo_Interop oldestBackupSet=default(OldestRBackupSetInfo_Interop);
        /// <summary>
        /// Arms the close prompt and shows the progress text before starting the worker;
        /// bw_RunWorkerCompleted ends the dialog.
        /// </summary>
        private void StartDeleteIRAllProject()
        {
            IsNeedAskBeforeClose = true;
            btn_OK.IsEnabled = false;
            progressBar.Visibility = Visibility.Visible;
            tbDelprogress.Visibility = Visibility.Visible;
            tbDelprogress.Text = System.Windows.Application.Current.TryFindResource("strFreeSpaceing") as string;

            bwWorker = new BackgroundWorker();
            bwWorker.WorkerSupportsCancellation = true;
            bwWorker.DoWork += new DoWorkEventHandler(_DoWork);
            bwWorker.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
            bwWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            bwWorker.WorkerReportsProgress = true;
            if (!bwWorker.IsBusy)
            {
                bwWorker.RunWorkerAsync();
            }
        }
        private BackgroundWorker bwWorker;
        /// <summary>
        /// Set on the first tick so the deletion is started once only.
        /// </summary>
        private bool IsRunning;
        private string strNoBackupSet;
        public void SetFreeSpacePrjectIDTimeStamp(OldestRBackupSetInfo_Interop backupSet)
        {
            this.oldestBackupSet = backupSet;
        }
        /// <summary>
        /// Hooks up the engine callbacks before Start, so progress reported by the engine reaches
        /// freeSpaceAction.
        /// </summary>
        private void StartDeleteProject()
        {
            IsNeedAskBeforeClose = true;
            btn_OK.IsEnabled = false;
            progressBar.Visibility = Visibility.Visible;
            tbDelprogress.Visibility = Visibility.Visible;
            tbDelprogress.Text = System.Windows.Application.Current.TryFindResource("strFreeSpaceing") as string;

            freeSpaceAction.SetUpEngineCallBack();
            freeSpaceAction.Start(this);
        }
        public string GetBackupSetTime(OldestRBackupSetInfo_Interop oldestBackupSet)
        {
            return Utils.GetLocalTimeStamp((long)oldestBackupSet.backupSetTimeStamp);
        }
        /// <summary>
        /// Closes only when there is no old backup set; otherwise the click does nothing.
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            if (IsHasOldSet == false)
            {
                this.DialogResult = true;
                return;
            }
        }
        /// <summary>
        /// A cancel made before the first tick stops the deletion from being started.
        /// </summary>
        void DoFreeSpace()
        {
            if (actionProgress.isCancel)
            {
                return;
            }
            FreeSpaceThread();
        }
        protected FreeSpaceAction freeSpaceAction;

        void FreeSpaceThread()
        {
            freeSpaceAction.DeleteBackupSet(ref oldestBackupSet);
        }

        #endregion

        #region public member
        /// <summary>
        /// While the close prompt is armed and no true result is set, IsClose asks the user, and a
        /// false answer cancels the close.
        /// </summary>
        public override void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.IsNeedAskBeforeClose && (this.DialogResult == false || !this.DialogResult.HasValue))
            {
                e.Cancel = !IsClose();
            }
            else
            {
                e.Cancel = false;
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// A ProgressPercent of 0 is raised to 1, so the bar shows at least 1. isUIFinish makes
        /// DoComplete run once even though ticks keep arriving.
        /// </summary>
        public override void TimerClock_Tick()
        {
            if (freeSpaceAction.ProgressPercent == 0)
            {
                freeSpaceAction.ProgressPercent++;
            }

            if (!IsRunning)
            {
                IsRunning = true;
                DoFreeSpace();
            }

            this.progressBar.Value = freeSpaceAction.ProgressPercent;

            if (freeSpaceAction.IsFinish && !this.actionProgress.isUIFinish)
            {
                DoComplete();
            }
        }

        /// <summary>
        /// Fills the bar, reports the space reclaimed and sets the status text, with cancel taking
        /// priority over failure and failure over success. A one-character destPath is a bare drive
        /// letter and gets a colon, so "D" is shown as "D:".
        /// </summary>
        public override void DoComplete()
        {
            freeSpaceAction.ProgressPercent = 100;
            this.progressBar.Value = 100;

            string strFreesp = System.Windows.Application.Current.TryFindResource("strDriveFreeSpace") as string;
            string strDestPath = oldestBackupSet.destPath;
            if (strDestPath.Length == 1)
                strDestPath += ":";
            string strReclaimedspace = string.Format(strFreesp, strDestPath, freeSpaceAction.GetFreeSpaceSize());
            if (oldestBackupSet.backupSetID != 3)
            {
                tbFreeState.Visibility = Visibility.Visible;
                tbFreeState.Text = strReclaimedspace;
            }


            btn_OK.IsEnabled = true;
            if (actionProgress.isCancel)
                tbDelprogress.Text = System.Windows.Application.Current.TryFindResource("strCanceled") as string;
            else if (actionProgress.IsFailed)
                tbDelprogress.Text = System.Windows.Application.Current.TryFindResource("Failed") as string;
            else
                tbDelprogress.Text = System.Windows.Application.Current.TryFindResource("strDone") as string;

            actionProgress.isUIFinish = true;
        }

        /// <summary>
        /// The flag is set before the engine is told to cancel, so DoFreeSpace and DoComplete
        /// already see the cancel.
        /// </summary>
        public override void CancelJob()
        {
            actionProgress.isCancel = true;
            actionProgress.CancelEngine();
        }
        #endregion
    }
}
