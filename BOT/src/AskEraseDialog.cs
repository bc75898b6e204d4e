/*
 * Shows a modal question dialog and tells the caller which button closed it. ShowDlg builds the
 * window, clears the shared change-disc flag, blocks on ShowDialog and returns DialogResult.
 * Callers read IsChangeDisc after that to tell the change-disc button from OK.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BOT
{
    /// <summary>
    /// Interaction logic for AskEraseDialog.xaml
    /// </summary>
    public partial class AskEraseDialog : Window
    {
        /// <summary>
        /// Static, so all instances share it; ShowDlg clears it before each show, and only the
        /// change-disc button sets it.
        /// </summary>
        private static bool isChangeDisc = false;

        static App MainApp
        {
            get
            {
                return Application.Current as App; ;
            }
        }

        public static bool? ShowDlg(string titleKey, string askText, bool isShowCancel, Window wndParent)
        {
            AskEraseDialog dlg = new AskEraseDialog(titleKey, askText, wndParent);
            // Reset before showing so that a value left from an earlier dialog does not carry into
            // this result.
            isChangeDisc = false;
            dlg.ShowDialog();
            return dlg.DialogResult;
        }

        public static bool IsChangeDisc
        {
            get { return AskEraseDialog.isChangeDisc; }
            set { AskEraseDialog.isChangeDisc = value; }
        }

        private AskEraseDialog()
        {
            InitializeComponent();
        }

        private AskEraseDialog(string titleKey, string askText, Window wndParent)
        {
            InitializeComponent();
            
            this.Owner = wndParent;
            // A window cannot own itself, so the main window is used as owner only when no parent
            // is given and this dialog is not the main window.
            if (this.Owner == null && Application.Current.MainWindow != this)
            {
                this.Owner = Application.Current.MainWindow;
            }
            this.ShowInTaskbar = false;

            string title = null;
            if (titleKey != null)
            {
                title = MainApp.Resources[titleKey] as string;
            }
            // A null key, a missing or non-string resource, or an empty string all fall back to
            // "strTextInfoTitle".
            if (title == null || title.Length == 0)
            {
                title = MainApp.Resources["strTextInfoTitle"] as string;
            }
            this.Title = title;

            // Replaces each literal backslash-r-backslash-n text sequence with a real line break,
            // so "a\r\nb" written as plain characters shows on two lines; askText must not be
            // null.
            this.tbAskText.Text = askText.Replace(@"\r\n", System.Environment.NewLine);
        }
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            if (sender == btn_OK)
            {
                this.DialogResult = true;
            }
            else if (sender == btn_ChangeDisc)
            {
                AskEraseDialog.IsChangeDisc = true;
                // OK and change-disc both return true, so only IsChangeDisc tells them apart.
                this.DialogResult = true;
            }
            // else cancel

            Close();
        }
    }
}
