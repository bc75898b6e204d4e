/*
 * Base window for step-by-step pages. It keeps a reference to a shared Next button and a current
 * page number.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace BOT
{
    public class StepFrameWindow : BaseWindow
    {
		protected Button m_btnNext;

        public int nCurPage;

        public StepFrameWindow()
        {
        }

        /// <summary>
        /// Must be called before EnableNextButton, which dereferences m_btnNext.
        /// </summary>
        public void SetCommonControl(ref Button btnNext)
        {
            m_btnNext = btnNext;
        }

        public void EnableNextButton(bool isEnable)
        {
            m_btnNext.IsEnabled = isEnable;
        }
    }
}
