/*
 * A modal dialog that collects a remote network path and the credentials for it. Each edit of the
 * path box re-validates it and enables OK only for a remote path. OK checks the connection through
 * the embedded networkCredentials control; only on success does it copy the path, user name and
 * password into networkPath and close with a true result. The browse button fills the path box
 * from a network folder picker owned by the parent window, or by the main window when no parent
 * was given.
 */
using System.Windows;
using System.Windows.Controls;

namespace BOT {
    /// <summary>
    /// Interaction logic for NetworkWindow.xaml
    /// </summary>
    public partial class NetworkWindow : Window {

        public Window parentWindow;

        /// <summary>
        /// Filled only when OK succeeds, so callers should read it only after a true dialog result.
        /// </summary>
        public tagNetworkpath networkPath;

        public NetworkWindow(Window parentWindow) {
            this.InitializeComponent();

            // Points the credentials control back at this window and switches it into restore mode
            // before the first validation runs.
            this.networkCredentials.destinationView = this;
            this.networkCredentials.SetRestoreFlag();

            this.parentWindow = parentWindow;

            // Runs once at construction, so OK starts disabled until a remote path is typed or
            // browsed.
            this.CheckNetworkInput();
        }

        public bool CheckNetworkInput() {
            bool retVal = true;

            // Utils.IsRemotePath decides validity; any text it rejects, including an empty box,
            // leaves OK disabled.
            if (!Utils.IsRemotePath(this.tbRemotePath.Text))
                retVal = false;

            this.EnableOKButton(retVal);

            return retVal;
        }

        public void EnableOKButton(bool isEnabled) {
            this.btn_OK.IsEnabled = isEnabled;
        }
        
        

        private void tbRemotePath_TextChanged(object sender, TextChangedEventArgs e) {
            CheckNetworkInput();
        }

        private void btnBrowseNetwork_Click(object sender, RoutedEventArgs e) {
            if (sender == this.btnBrowseNetwork) {
                string outPath = "";
                if (this.parentWindow == null)
                    this.parentWindow = Application.Current.MainWindow;
                string lpUNCReString = Valletra.WPF.Windows.Interop.Win32.SelectNetWorkFolder(this.TryFindResource("strSelectFolder")
                    as string, out outPath, this.parentWindow);
                // Writing the box fires TextChanged, which re-validates the picked path.
                this.tbRemotePath.Text = lpUNCReString;
            }
        }

        private void btn_Click(object sender, RoutedEventArgs e) {
            if (sender == this.btn_OK) {
                bool connected = false;
                // OK is disabled during the connection check so it cannot be pressed again. It is
                // re-enabled afterwards whatever the outcome.
                EnableOKButton(false);
                connected = this.networkCredentials.CheckConnectionNetWork(this.tbRemotePath.Text, false, this.parentWindow);
                EnableOKButton(true);
                if (connected) {
                    string remotePath = this.tbRemotePath.Text;

                    this.networkPath.RemotePath = remotePath;
                    this.networkPath.Password = this.networkCredentials.Password;
                    this.networkPath.UserName = this.networkCredentials.UserName;

                    // Setting DialogResult closes the modal window. On a failed connection the
                    // window stays open for another try.
                    this.DialogResult = true;
                }
            }
        }

        private void Clickbtn_Cancel(object sender, RoutedEventArgs e) {
            this.DialogResult = false;
        }

    }
}
