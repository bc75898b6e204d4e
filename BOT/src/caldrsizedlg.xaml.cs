/*
 * Sums the backup size of the selected partitions on a BackgroundWorker while the dialog is open,
 * then closes itself. Loading the window clears the shared DiscCount and starts the worker. For
 * each partition, the worker adds the used size minus its excluded folders to BackupSize and
 * passes that amount, with the shared DiscCount, to Utils.GetDiscCount. Callers read EndResult,
 * BackupSize and GetDiscCount after the dialog closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;//backgroundworker
using System.Collections;
using System.IO;

namespace BOT
{
    /// <summary>
    /// Caculate DR backup file's size
    /// </summary>
    public partial class CalDRSizeDlg : Window
    {
        DiscCount DiscCountProy = new DiscCount();
        private BackgroundWorker bwWorker;
        private int ProgressPercent;  //bwWorker ReportProgress 

        /// <summary>
        /// RunWorkerCompleted sets this to true only when the work ran to its end, neither
        /// cancelled nor stopped by an error.
        /// </summary>
        public bool EndResult { get; set; } //true when the calculation completed
        public bool IsCancel { get; set; }  //whether user click cancel
        public ArrayList m_aryDRSelectePartion;
        public ulong BackupSize { get; set; }   //Caculate result size

        /// <summary>
        /// The list must hold DRPartitionSize items, since the worker casts each one.
        /// </summary>
        public CalDRSizeDlg(ArrayList aryDRSelectePartion)
        {
            this.ShowInTaskbar = false;
            m_aryDRSelectePartion = aryDRSelectePartion;
            InitializeComponent();
            //
            this.Loaded += new RoutedEventHandler(Window_Loaded);
            
        }
        public DiscCount GetDiscCount()
        {
            return DiscCountProy;
        }


        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.tbAskText.HorizontalAlignment = HorizontalAlignment.Center;
            DiscCountProy.Clear();
            //
            StartCalDRSizehread();
        }

        //
        /////////////////////////////asynchronous main body
        //
        void StartCalDRSizehread()
        {
            // BackupSize is zeroed for each run because the worker only adds to it.
            BackupSize = 0;

            bwWorker = new BackgroundWorker();
            bwWorker.WorkerSupportsCancellation = true;
            bwWorker.DoWork += new DoWorkEventHandler(_DoWork);
            bwWorker.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
            bwWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            bwWorker.WorkerReportsProgress = true;

            if (bwWorker.IsBusy != true)
            {
                bwWorker.RunWorkerAsync();
            }
         
        }

        //
        /////////////////////////////asynchronous control button
        //
        void Clickbtn_Cancel(object sender, RoutedEventArgs e)
        {
            // Cancel sets both IsCancel and the worker's pending flag. The worker checks them
            // between partitions and between excluded folders, so it stops at the next check
            // rather than at once.
            if (bwWorker.WorkerSupportsCancellation == true)
            {
                EndResult = false;

                //Clear Some resource
                IsCancel = true;//BUGBUG.callback may be invalid after close dlg
                bwWorker.CancelAsync();
            }


        }
        //
        /////////////////////////////processing thread main body
        //
        private void _DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            DRPartitionSize drPartitionSize;

            //the size of all dr src files
            ulong ulDrSrcFilesSize = 0;

            foreach (object item in m_aryDRSelectePartion)
            {
                drPartitionSize = (DRPartitionSize)item;
                // A cancel seen before a partition stops the loop with e.Cancel set, so the
                // completion handler leaves EndResult false.
                if ((worker.CancellationPending == true) || IsCancel)
                {
                    e.Cancel = true;
                    break;
                }
                else
                {
                    // Calculate Exclude Folder size

                    drPartitionSize.excludefolderSize = 0;
                    foreach (string strExclude in drPartitionSize.excludefolderList)
                    {
                        // Breaking here ends only the folder loop: the current partition is still
                        // totalled with the folders summed so far, and the outer check then stops
                        // before the next one.
                        if ((worker.CancellationPending == true) || IsCancel)
                        {
                            e.Cancel = true;
                            break;
                        }
                        DirectoryInfo dInfo = new DirectoryInfo(strExclude);
                        ulong ulFolderSize = 0;
                        // The worker and event args are also passed by reference, and the returned
                        // folder size is added to the partition's excluded total.
                        Utils.GetFolderSize(strExclude, ref ulFolderSize, ref worker, ref e);

                        drPartitionSize.excludefolderSize += ulFolderSize;
                    }
                    //

                    ulDrSrcFilesSize = drPartitionSize.partionUsedSize - drPartitionSize.excludefolderSize;

                    //all size(sum of all partions)
                    BackupSize += ulDrSrcFilesSize;

                    //Caculate discCount
                    Utils.GetDiscCount(ulDrSrcFilesSize, ref DiscCountProy);

                    //              
                    worker.ReportProgress(ProgressPercent);
                }


            }
        }

        void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }
        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.EndResult = e.Error == null && !e.Cancelled;
            // Closing from the completed handler ends the dialog whether the work finished, was
            // cancelled or failed.
            this.Close();
        }
    }
}
