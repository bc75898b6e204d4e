/*
 * Disaster-recovery step page where the user picks a source and a destination partition from two
 * combo boxes. The constructor stores the restore type, sets the comment text and fills both
 * lists. GetPartitions builds two parallel letter lists in which each destination is the letter
 * after its source. Each letter is shown through Utils.FormatVolumeLabelAndLetter with an empty
 * label. GetStepDetail gives the step summary through SetStepDetail.
 */
using System.Collections;

namespace BOT
{
    /// <summary>
    /// PgDR_4PartitionDest.xaml [RESTORE_DR] [RESTORE_DR_4HARDDISK]
    /// </summary>
    public partial class PgDR_4PartitionDest : StepPage
    {
        /// <summary>
        /// This default is replaced by the constructor argument.
        /// </summary>
        private RESTORE_TYPE DRRestoreType = RESTORE_TYPE.RESTORE_TYPE_PARTITION;

        #region Public Members
        #endregion

        #region Member Variables
        /// <summary>
        /// The 4 is only an initial capacity, and the ArrayList grows as needed.
        /// </summary>
        ArrayList arrayFromPartitions = new ArrayList(4);
        ArrayList arrayToPartitions = new ArrayList(4);
        #endregion

        public PgDR_4PartitionDest(RESTORE_TYPE restoreType)
        {
            InitializeComponent();
            DRRestoreType = restoreType;
            this.TextDRPartitionDestComment.Text = (string)TryFindResource("strTextDR_Partition_Dest_Comment");
            InsertFromAndToPartitions();
        }

        //Insert Sourcepartitions and Destination Partition lists
        void InsertFromAndToPartitions()
        {
            GetPartitions();

            #region Display (D:\) format in the params of cmbFromPartition.item and cmbToPartition.item

            string strItem = "";

            // foreach unboxes each element as char, which works because GetPartitions adds only
            // chars.
            foreach (char letter in arrayFromPartitions)
            {
                strItem = Utils.FormatVolumeLabelAndLetter("", letter);
                cmbFromPartition.Items.Add(strItem);
            }
            foreach (char letter in arrayToPartitions)
            {
                strItem = Utils.FormatVolumeLabelAndLetter("", letter);
                cmbToPartition.Items.Add(strItem);
            }
            #endregion

            // Both lists always get at least one entry, so index 0 is valid.
            cmbFromPartition.SelectedIndex = 0;
            cmbToPartition.SelectedIndex = 0;
        }

        //Get partitions, test environment: C -> D; D -> E; E -> F;
        void GetPartitions()
        {
            char start = 'C';
            if (App.sTestMode)
            {//C ~ E
                // The loop stops before 'F', so test mode adds C, D, E as sources and D, E, F as
                // targets.
                for (; start < 'F'; start++)
                {
                    arrayFromPartitions.Add(start);
                    arrayToPartitions.Add((char)(start + 1));
                }
            }
            else
            {
                arrayFromPartitions.Add(start);
                // char plus int gives int, so the cast is needed; 'C' + 1 becomes 'D'.
                arrayToPartitions.Add((char)(start + 1));
            }
        }

        #region Overrides for StepPage
        /// <summary>
        /// generate step info
        /// </summary>
        /// <returns></returns>
        public override string GetStepDetail()
        {
            this.SetStepDetail("PgDR_4PartitionDest");
            return this.strStepDetail;
        }
        #endregion
    }
}
