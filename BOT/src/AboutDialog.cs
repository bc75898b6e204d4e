/*
 * Builds the About window's contents when it is constructed. It loads the OEM splash image into
 * the image control, then fills the build text and the version text from the app config.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace BOT
{
    public partial class AboutDialog : Window
    {
        #region method
        public AboutDialog()
        {
            InitializeComponent();
            SetValues();
        }

        private void SetValues()
        {
            PConfig.SetOemSplash(ref this._AboutImage);

            string Build = App.config.GetBuild();
            string TLA = App.config.GetSuiteTLA();
            tbBuild.Text = Build;
            // The suite TLA is appended only when both strings are non-empty. For example, build
            // "123" with TLA "ABC" shows "123 ABC".
            if (Build != null && Build.Length > 0 && TLA != null && TLA.Length > 0)
            {
                tbBuild.Text += " " ;
                tbBuild.Text += TLA;
            }

            tbVersion.Text = App.config.GetVersion();
        }

        #endregion method
    }
}
