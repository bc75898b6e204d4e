/*
 * Panel whose button opens the restore window as a modal dialog. The dialog is owned by the main
 * window and kept out of the taskbar.
 */
using System.Windows;
using System.Windows.Controls;

namespace BOT
{
	/// <summary>
	/// Interaction logic for RestoreIRMainpanel.xaml
	/// </summary>
	public partial class RestoreIRMainpanel : UserControl
	{
		public RestoreIRMainpanel()
		{
			this.InitializeComponent();
		}

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            RestoreIRWindow restoreIRDlg = new RestoreIRWindow();
            restoreIRDlg.Owner = Application.Current.MainWindow as MainWindow;
            restoreIRDlg.ShowInTaskbar = false;

            // ShowDialog blocks the click handler until the restore window closes.
            restoreIRDlg.ShowDialog();
        }
	}
}
