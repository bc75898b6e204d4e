/*
 * A backup wizard step where the user picks a full or an incremental backup and, for incremental,
 * enters a count. The IncrementalType setter checks the matching radio button and enables the
 * count box only for incremental. GetStepDetail reads the radio buttons back into incrementalType
 * and returns a resource string describing the choice. Page_Loaded, radio clicks and edits to the
 * count box all re-run the box state and the Next-button check. Next is enabled for a full backup,
 * or for an incremental one whose count is at least 2.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BOTEngineWrapper;

namespace BOT
{
    public partial class PgBak_4TypeofBackup : StepPage
    {
        private ProjectIncrementalType_Interop incrementalType;
        public ProjectIncrementalType_Interop IncrementalType
        {
            get
            {
                return incrementalType;
            }
            set
            {
                incrementalType = value;
                // Any value other than Full checks the incremental button.
                if (incrementalType == ProjectIncrementalType_Interop.ProjectIncrementalType_Full)
                {
                    rdoFull.IsChecked = true;
                }
                else
                {
                    rdoIncremental.IsChecked = true;
                }
                SetIncrementalTimesState();
            }
        }

        /// <summary>
        /// The getter returns 0 when the text is not a valid integer, including empty or blank
        /// text, so the at-least-2 check refuses it. The setter raises anything below 3 to 3.
        /// </summary>
        public int IncrementalTimes//增量时间
        {
            get
            {
                int incrementalTimesvalue = 0;
                try
                {
                    incrementalTimesvalue = Convert.ToInt32(tbIncrementalTimes.Text);
                }
                catch
                {
                }
                return incrementalTimesvalue;
            }
            set
            {
                if (value < 3)
                {
                    // The count is clamped upward: 1 is written as 3, and 5 stays 5.
                    value = 3;
                }
                tbIncrementalTimes.Text = value.ToString();
            }
        }

        public PgBak_4TypeofBackup(Window parentWindow)
		{
            this.InitializeComponent();
            
            // 在此点之下插入创建对象所需的代码。
			this.parentWindow = parentWindow;

            this.Loaded += new RoutedEventHandler(Page_Loaded);
		}
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            SetIncrementalTimesState();
            SetNextButtonState();
        }

		public override string GetStepDetail()
		{
            string strResult;

            if (rdoFull.IsChecked.Value)
            {
                // Reading the detail also stores the radio choice, so incrementalType matches the
                // radio buttons only after this has run.
                this.incrementalType = ProjectIncrementalType_Interop.ProjectIncrementalType_Full;
                strResult = (string)this.TryFindResource("strBackupType_Full");
            }
            else
            {
                this.incrementalType = ProjectIncrementalType_Interop.ProjectIncrementalType_Incremental;
                strResult = (string)this.TryFindResource("strBackupType_Incremental");
            }
            return strResult;
		}

		public bool CheckIncrementalTimesIsNotEmpty()
		{
            // Returns true whatever the count box holds.
            return true;
		}



        private void SetNextButtonState()
        {
            BackupWindow bw = this.parentWindow as BackupWindow;
            if (bw == null)
            {
                return;
            }

            bool bNextEnabled = false;

            if (rdoFull.IsChecked.Value)
            {
                bw.EnableNextButton(bNextEnabled = true);
            }
            else
            {
                string text = tbIncrementalTimes.Text;

                // The box is trimmed, but the blank test below uses the untrimmed copy, while
                // IncrementalTimes reads the trimmed text. For example, " 5 " gives 5 and enables
                // Next, "1" disables it, and "abc" reads as 0 and disables it.
                tbIncrementalTimes.Text = text.Trim();

                if (text == "" || text == " " || IncrementalTimes < 2)
                {
                    if (bw != null)
                    {
                        bw.EnableNextButton(bNextEnabled = false);
                    }
                }
                else
                {
                    if (bw != null)
                    {
                        bw.EnableNextButton(bNextEnabled = true);
                    }
                }
            }

        }

        private void tbIncrementalTimes_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetNextButtonState();
        }

        #region CheckBox
        private void rdo_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void rdo_Click(object sender, RoutedEventArgs e)
        {
            // Only the two backup-type radio buttons update the page.
            if (sender == rdoFull || sender == rdoIncremental)
            {
                SetIncrementalTimesState();
                SetNextButtonState();
            }
        }

        private void SetIncrementalTimesState()
        {
            // With a full backup the count is not needed, so its box is disabled.
            if (this.rdoFull.IsChecked.Value)
            {

                if (tbIncrementalTimes != null)
                {
                    tbIncrementalTimes.IsEnabled = false;
                }
            }
            else
            {
                if ( tbIncrementalTimes != null)
                {
                    tbIncrementalTimes.IsEnabled = true;
                }
            }
        }
        #endregion

    }
}
