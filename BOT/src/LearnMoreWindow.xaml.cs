/*
 * Shows an information dialog whose sections depend on configuration and that can close itself.
 * The constructor collapses the disabled sections and shrinks the window to match. When auto-close
 * is on, Loaded starts a BackgroundWorker that waits about 15 seconds. On completion the worker
 * sets DialogResult to true if the window is still open. The OK button cancels that wait.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Threading;
using System.Windows.Interop;

namespace BOT
{
    /// <summary>
    /// LearnMoreWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LearnMoreWindow : Window
    {
        /// <summary>
        /// Counts one-second sleeps, so 15 gives a wait of about 15 seconds before auto-closing.
        /// </summary>
        private const int maxWaitBeforeAutoClose = 15;
        private BackgroundWorker bwWorker = null;
        
        private bool IsAutoClose
        { get; set; }

        public bool EndResult
        { get; set; }

        private void StartAutoCloseThread()
        {
            bwWorker = new BackgroundWorker();
            // Needed for the CancelAsync call in okButton_Click to take effect.
            bwWorker.WorkerSupportsCancellation = true;

            bwWorker.DoWork +=
                new DoWorkEventHandler(_DoWork);
            bwWorker.ProgressChanged +=
                new ProgressChangedEventHandler(bw_ProgressChanged);
            bwWorker.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            bwWorker.WorkerReportsProgress = true;
            if (!bwWorker.IsBusy)
            {
                bwWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on a worker thread and checks for cancellation once per second, so OK ends the wait
        /// within about a second. RunWorkerCompleted still fires after a cancel.
        /// </summary>
        void _DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            for (int idx = 0; idx < maxWaitBeforeAutoClose; idx++)
            {
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                Thread.Sleep(1000);
            }
        }

        void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after the wait ends or is cancelled; setting DialogResult
            // closes the dialog. A window already closed (by OK or its title bar) is left alone,
            // and the check avoids setting it twice.
            if (IsVisible && DialogResult != true)
            {
                DialogResult = true;
            }
        }

        public LearnMoreWindow(bool isAutoClose)
        {
            // Read only in the Loaded handler, so the wait begins once the window has loaded, not
            // at construction.
            IsAutoClose = isAutoClose;
            InitializeComponent();
            SetTexts();
            this.Loaded += LearnMoreWindow_Loaded;
        }

        void LearnMoreWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsAutoClose)
            {
                StartAutoCloseThread();
            }
        }

        private void SetTexts()
        {
            // Each hidden block is collapsed and its space is taken off the height: 170 for
            // iRLearMoreBlock and 120 for dRLearMoreBlock. With both hidden the window is 290
            // units shorter.
            if (!App.config.IsIRActive())
            {
                iRLearMoreBlock.Visibility = System.Windows.Visibility.Collapsed;
                this.Height -= 170;
            }

            if (!App.config.IsShowDRBackups())
            {
                dRLearMoreBlock.Visibility = System.Windows.Visibility.Collapsed;
                this.Height -= 120;
            }
            // Both blocks are filled in even when collapsed.
            dataLearMoreBlock.SetFileAndFoldersInfomation();
            iRLearMoreBlock.SetIRInfomation();
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // OK closes the dialog through IsCancel; this only stops the auto-close wait, if any.
            if (bwWorker != null && bwWorker.WorkerSupportsCancellation)
            {              
                bwWorker.CancelAsync();
            }
        }
    }
}
