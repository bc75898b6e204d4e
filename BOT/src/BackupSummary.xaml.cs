/*
 * Summary panel for a backup. It picks an icon for the destination kind, shows the required and
 * available space, shows estimated disc counts for optical targets, and holds the after-backup
 * action chosen in a combo box. Callers set BackupSize and call SetValue before SetDiskSpace,
 * because the disc-count line reads both BackupSize and the DestIsOptical flag that SetValue
 * stores.
 */
using System;
using System.Windows.Controls;
using System.Windows;


namespace BOT
{
    /// <summary>
    /// Interaction logic for BackupSummary.xaml
    /// </summary>
    public partial class BackupSummary : UserControl
    {
        public bool DestIsOptical { get; set; }
        public ulong BackupSize { get; set; }
        public DiscCount DiscCountProy = new DiscCount();

        public BackupSummary()
        {
            InitializeComponent();
            App.config.GetMemberProductTLA();

            // The order of these items fixes the meaning of the Shutdown index: 0 nothing to do, 1
            // shut down, 2 sleep, 3 hibernate.
            cmbShutdown.Items.Add (this.TryFindResource("strNothingToDo"));
            cmbShutdown.Items.Add(this.TryFindResource("strShutDownComputer"));
            cmbShutdown.Items.Add(this.TryFindResource("strSleepMode"));
            cmbShutdown.Items.Add(this.TryFindResource("strHibernateMode"));
            cmbShutdown.SelectedIndex = 0;
        }

        /// <summary>
        /// Maps straight to the combo box index. A missing combo or no selection reads as 0, and
        /// writes above 3 are clamped to 3, so a value of 7 selects hibernate.
        /// </summary>
        public UInt16 Shutdown
        {
            get
            {
                if (cmbShutdown == null)
                    return 0;

                if (cmbShutdown.SelectedIndex == -1)
                    return 0;

                return (UInt16)cmbShutdown.SelectedIndex;
            }
            set
            {
                if (cmbShutdown != null)
                {
                    if (value < 0)
                        cmbShutdown.SelectedIndex = 0;
                    else if (value > 3)
                        cmbShutdown.SelectedIndex = 3;
                    else
                        cmbShutdown.SelectedIndex = value;
                }
            }   
        }

        public void SetValue(bool DestIsOptical, bool DestIsNetWork)
        {
            this.DestIsOptical = DestIsOptical;
            // Optical takes priority, so if both flags are true only the optical icon shows.
            if (DestIsOptical)
            {
                imageOpticalDrive.Visibility  = Visibility.Visible;
                imageHardDrive.Visibility     = Visibility.Collapsed;
                imageNetwork.Visibility       = Visibility.Collapsed;
            }
            else if (DestIsNetWork)
            {
                imageOpticalDrive.Visibility  = Visibility.Collapsed;
                imageHardDrive.Visibility     = Visibility.Collapsed;
                imageNetwork.Visibility       = Visibility.Visible;
            }
            else
            {
                imageOpticalDrive.Visibility  = Visibility.Collapsed;
                imageHardDrive.Visibility     = Visibility.Visible;
                imageNetwork.Visibility       = Visibility.Collapsed;
            }
        }

        public void SetDiskSpace(String spaceAvailable, COMPRESSION_TYPE compressionRate)
        {
            // A zero BackupSize leaves the required-space text and the disc count as they were,
            // keeping whatever visibility they already had.
            if (BackupSize > 0)
            {
                tbSpaceRequired.Visibility = Visibility.Visible;
                string sizeStr = Utils.FormatByteCount(BackupSize);
                string strFormat = Application.Current.TryFindResource("strDiskspaceRequired") as string;
                // The second format argument is an empty string, so any second placeholder in the
                // resource renders blank.
                tbSpaceRequired.Text = string.Format(strFormat, sizeStr, "");
                SetDiscCount(BackupSize, DiscCountProy);
            }
            // spaceAvailable must be non-null; an empty string hides the available-space line.
            if (spaceAvailable.Length > 0)
            {
                tbSpaceAvailable.Visibility = Visibility.Visible;
                tbSpaceAvailable.Text       = spaceAvailable;
            }
            else
            {
                tbSpaceAvailable.Visibility = Visibility.Collapsed;
            }
        }

        private void SetDiscCount(ulong nEstimateSize, DiscCount discCount)
        {
            // The counts shown come from the DiscCount instance as given; nEstimateSize only
            // decides whether the line is shown, not the numbers in it.
            if (DestIsOptical && nEstimateSize > 0)
            {
                string strFormat  = Application.Current.TryFindResource("strEstimateDiscCountsWithoutDL") as string;
                tbDiscCount.Text       = string.Format(strFormat, discCount.lDVDCnt, discCount.lBDCnt);
                tbDiscCount.Visibility = Visibility.Visible;
                tbDiscCountHelp.Visibility = Visibility.Visible;
            }
            else
            {
                tbDiscCount.Visibility = Visibility.Collapsed;
            }
        }
    }
}
