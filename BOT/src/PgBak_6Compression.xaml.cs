/*
 * A wizard step page where the user picks one of three compression levels with radio buttons, and
 * the choice is kept as a COMPRESSION_TYPE. Setting CompressionType checks the matching button.
 * GetStepDetail reads the checked button back into the field and returns that button's localized
 * label, so the field only follows clicks made in the UI after GetStepDetail runs.
 */
using System;
using System.Windows.Controls;
using BOT.Properties;
using BOTEngineWrapper;
using System.Diagnostics.CodeAnalysis;

namespace BOT
{
    //Step Seleted Compress Method [Check in 'Advanced->How the backup will affect my computer' & in the BackupWizard]
    // [2 Compression Usage part]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public partial class PgBak_6Compression : StepPage
    {
        /// <summary>
        /// Holds BALANCED until it is set or GetStepDetail runs; the constructor checks the
        /// no-compression button without changing this field.
        /// </summary>
        private COMPRESSION_TYPE m_enuCompressionType = COMPRESSION_TYPE.BACKUP_TYPE_BALANCED;
        public COMPRESSION_TYPE CompressionType
        {
            get
            {
                return m_enuCompressionType;
            }

            set
            {
                m_enuCompressionType = value;
                // A value outside the three handled cases is still stored, but no radio button
                // changes.
                switch (m_enuCompressionType)
                {
                    case COMPRESSION_TYPE.BACKUP_TYPE_FASTEST:
                        rdoNoCompression.IsChecked = true;
                        break;

                    case COMPRESSION_TYPE.BACKUP_TYPE_BALANCED:
                        rdoMiddleCompression.IsChecked = true;
                        break;

                    case COMPRESSION_TYPE.BACKUP_TYPE_SLOWEST:
                        rdoHighCompression.IsChecked = true;
                        break;
                }
            }
        }

        public PgBak_6Compression()
        {
            InitializeComponent();

            //Default Setting
            rdoNoCompression.IsChecked = true;
            // Each label is built as "Name (Hint)" from two resource keys; a key that is not found
            // gives null, which concatenation treats as empty, e.g. " (Balanced)".
            rdoNoCompression.Content = (string)TryFindResource("strNoCompression") + " (" + (string)TryFindResource("strFastestCompression") + ")";
            rdoMiddleCompression.Content = (string)TryFindResource("strNormalCompression") + " (" + (string)TryFindResource("strBalanced") + ")";
            rdoHighCompression.Content = (string)TryFindResource("strHighestCompression") + " (" + (string)TryFindResource("strSmallestBackupSize") + ")";
        }

        public override String GetStepDetail()
        {
            String strStepDetail = "";
            // The buttons are tested in order fastest, balanced, slowest; if none is checked, the
            // field keeps its previous value and an empty string is returned.
            if (rdoNoCompression.IsChecked == true)
            {
                m_enuCompressionType = COMPRESSION_TYPE.BACKUP_TYPE_FASTEST;
                strStepDetail = (string)TryFindResource("strNoCompression");
            }
            else if (rdoMiddleCompression.IsChecked == true)
            {
                m_enuCompressionType = COMPRESSION_TYPE.BACKUP_TYPE_BALANCED;
                strStepDetail = (string)TryFindResource("strNormalCompression");
            }
            else if (rdoHighCompression.IsChecked == true)
            {
                m_enuCompressionType = COMPRESSION_TYPE.BACKUP_TYPE_SLOWEST;
                //Highest makes the longest time, big beta nVidia compress
                strStepDetail = (string)TryFindResource("strHighestCompression");
            }

            return strStepDetail;
        }
    }
}
