/*
 * Shows a modal error or warning box whose text comes from application resources, optionally with
 * Yes/No buttons, and returns the dialog result. Each static helper builds the window with one of
 * two text-building constructors, sets the owner and the button mode, and blocks in ShowDialog
 * until the box is closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BOT
{
	/// <summary>
	/// Interaction logic for ErrorWindow.xaml
	/// </summary>
	public partial class ErrorWindow : System.Windows.Window
	{
		private bool m_bShowYESNO;

        static App MainApp
        {
            get
            {
                return Application.Current as App;
            }
        }

		public static bool? ErrorBox(string errorStringKey , int errorCode, bool isYesNo, Window wndParent )
		{
			ErrorWindow dlg = new ErrorWindow(errorStringKey , errorCode );

			dlg.bShowYESNO = isYesNo;
			dlg.Owner = wndParent;
			dlg.ShowInTaskbar = false;
			dlg.ShowDialog();
			return dlg.DialogResult;
		}

		public static bool? ErrorBoxWithErrorCode(string errorStringKey , int errorCode, bool isYesNo,  Window wndParent)
		{
			ErrorWindow dlg = new ErrorWindow(errorStringKey , errorCode );

			// The resource text serves as a format string whose {0} receives the error code.
			dlg.errText.Text = string.Format ( dlg.errText.Text , errorCode );

			dlg.bShowYESNO = isYesNo;
			dlg.Owner = wndParent;
			dlg.ShowInTaskbar = false;
			dlg.ShowDialog();
			return dlg.DialogResult;
		}
        public static bool ? WarningBox(string warningStrKey, Window wndParent)
        {
            // Code 0 only shows up when the key is missing, in which case the generic text ends in
            // " 0".
            ErrorWindow dlg = new ErrorWindow(warningStrKey, 0);
            dlg.Title = MainApp.Resources["strTextWarningTitle"] as string;

            dlg.bShowYESNO = true;
            dlg.Owner = wndParent;
            dlg.ShowInTaskbar = false;
            dlg.ShowDialog();
            return dlg.DialogResult;
        }
        
		private ErrorWindow() : base()
		{
			InitializeComponent();
		}

		/// <summary>
		/// A null key, a missing or empty string, or the generic key itself all give the generic
		/// text followed by the code; for example, code 12 appends " 12". Resource strings hold
		/// line breaks as the literal characters \r\n, which are turned into real newlines.
		/// </summary>
		private ErrorWindow(string errorKey , int errorCode ) 
		{
			this.InitializeComponent();

			string errString = null;		
			if (errorKey != null)
                errString = MainApp.Resources[errorKey] as string;


            if (errString == null || errString.Length == 0
                || errorKey == "strGenericError")
            {
                errString = MainApp.Resources["strGenericError"] as string;
                errString = errString + " " + errorCode.ToString();  // Have no such string in resource


            }
            errText.Text = errString.Replace(@"\r\n", Environment.NewLine);
		}

		/// <summary>
		/// Takes the text from a resource key, or from the given string itself when isKeyString is
		/// false, then adds the resource text that ErrorArray maps from errorCode. That text is
		/// inserted at {0} when isFormat is true, or appended on a new line otherwise. Falling back
		/// to the generic text turns formatting off, so the mapped text goes on its own line.
		/// </summary>
		private ErrorWindow(string errorKeyorString , int errorCode,bool isFormat , bool isKeyString   ) 
		{
			this.InitializeComponent();
			string errString = null;		
			if (isKeyString)
			{
				if (errorKeyorString != null)
                    errString = MainApp.Resources[errorKeyorString] as string;


				if ( errString == null || errString.Length == 0
					  || errorKeyorString == "strGenericError")
				{
					errString = MainApp.Resources["strGenericError"] as string;
					isFormat = false;

				}

			}
			else
			{
				errString = errorKeyorString;
			}


			string strResourceKey = ErrorArray.TheOnly.GetResourceKey( (BOTError)errorCode ) ;
			string strResource = Application.Current.TryFindResource ( strResourceKey ) as string;
			if( isFormat)
			{
				errString = string.Format ( errString , strResource);
			}
			else
			{
				errString += @"\r\n";
				errString += strResource;
			}

			errText.Text = errString.Replace(@"\r\n", Environment.NewLine);
		}

		public static bool? FormatErrorMessage(string errorStringKey , int errorCode, Window wndParent)
		{
			ErrorWindow dlg = new ErrorWindow(errorStringKey , errorCode,true ,true);

			dlg.bShowYESNO = false;
			dlg.Owner = wndParent;
			dlg.ShowInTaskbar = false;
			dlg.ShowDialog();
			return dlg.DialogResult;
		}

		public static bool? ErrorMessage(string stringInfo , int errorCode , Window wndParent)
		{
			ErrorWindow dlg = new ErrorWindow(stringInfo , errorCode , false ,false);

			dlg.bShowYESNO = false;
			dlg.Owner = wndParent;
			dlg.ShowInTaskbar = false;
			dlg.ShowDialog();
			return dlg.DialogResult;
		}

		/// <summary>
		/// Only true changes the buttons: the OK button is relabelled No and the Yes button
		/// appears. In that mode OK returns false and Yes returns true; otherwise OK returns true.
		/// </summary>
		public bool bShowYESNO
		{
			set
			{
				m_bShowYESNO = value;
				if (m_bShowYESNO)
				{
					App app = Application.Current as App;
					okNOButton.Content = app.Resources ["strTextNO"] as string;

					yesButton.Visibility = Visibility.Visible;
				}
			}
		}

        
		// User clicks OK button
		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			if (m_bShowYESNO)
			{
				DialogResult = false;
			}
			else
			{
				DialogResult = true;
			}

			this.Close();
		}

		// User clicks YES button
		private void YesButton_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;

			this.Close();
		}

        
	}
}
