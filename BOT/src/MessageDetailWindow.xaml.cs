/*
 * A modal message box with a short text and a collapsible detail section. The static ShowMessage
 * builds the window, sets both texts and the owner, shows it modally and returns its dialog
 * result. The expander handlers swap the header caption between localized show and hide strings
 * and toggle the detail grid's visibility.
 */
using System;
using System.Windows;

namespace BOT {
    /// <summary>
    /// Interaction logic for MessageDetailWindow.xaml
    /// </summary>
    public partial class MessageDetailWindow : Window {
        public MessageDetailWindow() {
            this.InitializeComponent();

            // The window opens with the detail collapsed, whatever the XAML default is.
            this.expandDetail.IsExpanded = false;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e) {
            // Setting DialogResult to true is the only way in this window that ShowMessage reports
            // true.
            this.DialogResult = true;
            this.Close();
        }

        public string TextInfo {
            get {
                return this.tbText.Text;
            }
            set {
                this.tbText.Text = value;
            }
        }

        public string Detail {
            get {
                return this.tbDetail.Text;
            }
            set {
                // Line breaks are turned into spaces, so the getter returns the detail as one
                // line, not the text that was assigned.
                this.tbDetail.Text = value.Replace(Environment.NewLine, " ");
            }
        }

        private void expandDetail_Collapsed(object sender, RoutedEventArgs e) {
            // Header captions come from application resources, so they follow the current language
            // resources.
            this.expandDetail.Header = Application.Current.TryFindResource("strShowDetails") as string;
            this.grdDetail.Visibility = Visibility.Collapsed;
        }

        private void expandDetail_Expanded(object sender, RoutedEventArgs e) {
            this.expandDetail.Header = Application.Current.TryFindResource("strHideDetails") as string;
            this.grdDetail.Visibility = Visibility.Visible;
        }

        public static bool? ShowMessage(string TextInfo, string Detail, Window wndParent) {
            MessageDetailWindow wnd = new MessageDetailWindow();
            wnd.TextInfo = TextInfo;
            wnd.Detail = Detail;
            wnd.Owner = wndParent;
            wnd.ShowInTaskbar = false;
            wnd.ShowDialog();
            // The value is read after ShowDialog returns, once the window has been closed.
            return wnd.DialogResult;
        }

    }
}
