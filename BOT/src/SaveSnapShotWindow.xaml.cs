/*
 * Dialog that asks for a snapshot description. OK copies the text box into DescriptionofSnapshot
 * and sets DialogResult to true. Any other button routed to btn_Click just closes the window,
 * leaving DialogResult unset, which callers see as not accepted. The text box gets keyboard focus
 * on load, and OK is enabled only while the text is not empty or a single space.
 */
using System.Windows;
using System.Windows.Controls;

namespace BOT
{
    public partial class SaveSnapShotWindow : Window
    {
        private string strDescriptionofSnapshot;

        public SaveSnapShotWindow()
        {
            InitializeComponent();
        }
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Input.Keyboard.Focus(tbDescriptionofSnapshot);
        }

        #region Property
        public string DescriptionofSnapshot
        {
            get { return strDescriptionofSnapshot; }
            set { strDescriptionofSnapshot = value; }
        }
        #endregion Property

        #region Method

        #region Event
        #region Button Click Event
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            if (sender == btnOK)
            {
                DescriptionofSnapshot = tbDescriptionofSnapshot.Text;
                DialogResult = true;
            }

            this.Close();
        }

        // Handles the TextChanged event of the tbDescriptionofSnapshot control.
        private void tbTextChanged(object sender, TextChangedEventArgs e)
        {

            bool bEnableOK = false;

            // Only "" and exactly one space are blocked. Two spaces or a tab still enable OK.
            if (tbDescriptionofSnapshot.Text == "" || tbDescriptionofSnapshot.Text == " ")
            {

                bEnableOK = false;
            }
            else
            {

                bEnableOK = true;
            }
            btnOK.IsEnabled = bEnableOK;

        }
        #endregion
        private void Clickbtn_Cancel(object sender, RoutedEventArgs e)
        {
        }

        #endregion Event
        #endregion Method
    }
}
