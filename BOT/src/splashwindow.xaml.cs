using System;
using System.Windows;

namespace BOT
{

    /// <summary>
    /// Window for displaying the Splash screen "BOT is starting ..."
    /// </summary>
    public partial class SplashWindow : Window
    {
        public SplashWindow()
        {
            Title = Application.Current.Resources["strProductName"] as String;
            InitializeComponent();
            _SetupSplashImage();
        }

        private void _SetupSplashImage()
        {
            PConfig.SetOemSplash(ref this._SplashImage);
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
            // Centering uses the image size rather than the window size and floors to whole
            // pixels; a 1920-wide screen and a 601-wide image give 659.
            Left = (SystemParameters.PrimaryScreenWidth - _SplashImage.Width) / 2;
            Left = Math.Floor(Left);
            Top = (SystemParameters.PrimaryScreenHeight - _SplashImage.Height) / 2;
            Top = Math.Floor(Top);
            _SplashTextBox.Text = Application.Current.TryFindResource("strAbout_CopyrightInfo") as String;
            // The version line joins the resource label, version, build and suite values with
            // single spaces.
            _VersionTextBox.Text = (Application.Current.TryFindResource("strAbout_Versions") as String) + " " +
                                     App.config.GetVersion() + " " + App.config.GetBuild() + " " + App.config.GetSuiteTLA();
        }
        /// <summary>
        /// Used to close the form if the app is loaded.
        /// </summary>
        new public void Close()
        {
            base.Close();
        }
    }
}
