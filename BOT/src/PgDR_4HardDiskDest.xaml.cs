/*
 * Defines a StepPage whose content comes entirely from its markup. Its step detail is the fixed
 * string "strStepDetail", returned as is.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BOT
{
    /// <summary>
    /// PgDR_4HardDiskDest.xaml 的交互逻辑
    /// </summary>
    public partial class PgDR_4HardDiskDest : StepPage
    {
        public PgDR_4HardDiskDest()
        {
            InitializeComponent();
        }

        public override string GetStepDetail()
        {
            return "strStepDetail";
        }
    }
}
