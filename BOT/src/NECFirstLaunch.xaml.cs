using System.Windows;

namespace BOT
{
    /// <summary>
    /// Interaction logic for NECFirstLaunch.xaml: the NEC intro shown at start until the user asks
    /// not to see it again.
    /// </summary>
    public partial class NECFirstLaunch : Window
    {
        public NECFirstLaunch()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Utils.SetShowNECIntroDialogFlag(chxDontShowAgain.IsChecked != true);
            DialogResult = true;
        }
    }
}
