using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BOT
{
    /// <summary>
    /// for network credentials input
    /// </summary>
    public partial class NetworkCredentials : UserControl
    {
        /// <summary>
        /// Caches the last non-empty password so a value set in code survives while the PasswordBox
        /// is blank.
        /// </summary>
        private string m_strPassword = "";
        private bool isRestoreUI = false;

        /// <summary>
        /// network have two have different behavior for restore and backup UI
        /// </summary>
        public NetworkCredentials()
        {
            isRestoreUI = false;
            InitializeComponent();
            // The XAML text is used as a format template with the product name as argument {0}; an
            // empty template is left as it is.
            string strTipMessageTemplate = tbNetworkTitleTip.Text;
            if (!string.IsNullOrEmpty(strTipMessageTemplate))
            {
                tbNetworkTitleTip.Text =
                    string.Format(strTipMessageTemplate, App.config.GetProductName());
            }
            
        }

        /// <summary>
        /// set it for restore UI
        /// </summary>
        public void SetRestoreFlag()
        {
            isRestoreUI = true;
            // Replaces the backup tip with the restore tip; when the resource is missing the
            // backup text stays.
            string strRestoreTipMessage =
                 Application.Current.TryFindResource("strRestoreNetWorkCredentialsTip") as string;
            if (!string.IsNullOrEmpty(strRestoreTipMessage))
            {
                tbNetworkTitleTip.Text =
                    string.Format(strRestoreTipMessage, App.config.GetProductName());
            }
        }

        /// <summary>
        /// UserName
        /// </summary>
        public string UserName
        {
            get { return editUserName.Text; }
            set { editUserName.Text = value; }
        }

        /// <summary>
        /// password
        /// </summary>
        public string Password
        {
            get {
                // An empty box never overwrites the cache, so clearing the box does not clear
                // Password; GetUIPassword returns the box contents as they are.
                if (editPasswd.Password != "")
                {
                    m_strPassword = editPasswd.Password;
                }
                return m_strPassword; 
            }
            set {
                m_strPassword = value;
                editPasswd.Password = value;
            }
        }
        /// <summary>
        /// get the password from PasswordBox
        /// </summary>
        /// <returns></returns>
        public string GetUIPassword()
        {
            m_strPassword = editPasswd.Password;
            return m_strPassword;
        }

        /// <summary>
        /// the dialog window of this control
        /// </summary>
        public FrameworkElement destinationView
        {
            get;
            set;
        }

        /// <summary>
        /// network path
        /// </summary>
        public string RemotePath
        {
            get;
            set;
        }

        /// <summary>
        /// if input is empty,tell the destinationView(backup view) update button state,disable it
        /// </summary>
        public void CheckEnableNextButton()
        {
            // Without a destinationView set, edits do not update any button state.
            if (destinationView != null)
            {
                if (isRestoreUI)
                {
                    // The host type depends on the restore flag: NetworkWindow for restore,
                    // DestinationListBox for backup; any other type gives null and the call
                    // throws.
                    NetworkWindow networkWindow = destinationView as NetworkWindow;
                    networkWindow.CheckNetworkInput();
                    return;
                }
                else//backup UI
                {
                    DestinationListBox destinationPage = destinationView as DestinationListBox;
                    destinationPage.CheckNetworkInput();
                }
            }
        }

        /// <summary>
        /// if input is empty,tell the destinationView(backup view) update button state,disable it
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Edit_TextChanged(object sender, TextChangedEventArgs e)
        {
            CheckEnableNextButton();
        }

        /// <summary>
        /// if input is empty,tell the destinationView(backup view) update button state,disable it
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Password_PasswordChanged(object sender, RoutedEventArgs e)
        {
            CheckEnableNextButton();
        }

        /// <summary>
        /// if network not connect, show dialog to tell user the reason
        /// </summary>
        /// <param name="remotePath"></param>
        /// <param name="isNeedWritable"></param>
        /// <param name="wndParent"></param>
        /// <returns></returns>
        public bool CheckConnectionNetWork(string remotePath,bool isNeedWritable,Window wndParent)
        {
            string strErrorTip = "";
            // Uses the cached Password, so an emptied box can still send an earlier password.
            bool bSuccess = Utils.ConnectionNetWork(UserName,
                                                    Password,
                                                    remotePath,
                                                    isNeedWritable,
                                                    ref strErrorTip);
            if (!bSuccess)
            {
                string strTitle = Application.Current.TryFindResource("strNetworkUnUsed") as string;
                // Errors are shown here, so callers only need the returned result.
                MessageDetailWindow.ShowMessage(strTitle, strErrorTip, wndParent);
            }
            return bSuccess;
        }

    }
}
