/*
 * Modal password prompt. It holds an already encrypted password, encrypts what the user types with
 * Engine.TheOnly.EncryptString and compares the two strings. A match sets DialogResult to true,
 * which closes a window shown with ShowDialog; a mismatch shows a message and leaves the prompt
 * open.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace BOT
{
	/// <summary>
	/// Interaction logic for AskPassword.xaml
	/// </summary>
	public partial class AskPassword : Window
	{
		string encryptedPassword = "";
		public AskPassword( string inEncryptedPassword)
		{
			this.InitializeComponent();
			encryptedPassword = inEncryptedPassword;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			Keyboard.Focus(txtPassword);
		}

		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			if (Engine.TheOnly.EncryptString(txtPassword.Password) == encryptedPassword)
			{
				DialogResult = true;
			}
			else
			{
				CommonDialog.ShowOKCancelDlg("", this.TryFindResource("strWrongPassword") as string, false, this);
			}
		}

		public string EncryptedPassword
		{
			get
			{
				return encryptedPassword;
			}
		}

		private void txtPassword_PasswordChanged(object sender, RoutedEventArgs e)
		{
			// OK stays disabled while the box is empty, so an empty entry is never compared.
			if (txtPassword.Password == "")
			{
				btnOK.IsEnabled = false;
			}
			else
			{
				btnOK.IsEnabled = true;
			}
		}
	}
}
