/*
 * Shows or hides main menu items according to config, CALTETIX-only mode, registration state and
 * IR state, and handles their clicks. The visibility checks run once from the constructor. The
 * Tools menu is collapsed only after its four entries have been checked. The restore point item
 * takes its enabled state from a static flag shared by every instance. When IR is inactive, that
 * item is collapsed instead. Most handlers open a modal dialog owned by the main window, or call
 * into certificate, utility or IR helpers.
 */
using System.Windows.Controls;
using System.Windows;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System;
using System.Windows.Interop;

namespace BOT
{
    public partial class MainMenu : UserControl
    {
        #region attribute
        /// <summary>
        /// Shared by every MainMenu instance. SetIREnabled changes only this field; visible items
        /// pick it up the next time CheckIRMenuItems runs.
        /// </summary>
        static bool isIREnabled = true;
        #endregion

        #region method
        public static void SetIREnabled(bool isEnabled)
        {
            isIREnabled = isEnabled;
        }

        public MainMenu()
        {
            InitializeComponent();
            // Exceptions from the checks are swallowed so the control still builds. A throw stops
            // the checks after it, and those items keep their XAML state.
            try
            {
                HideSomeMenu();
            }
            catch
            {}
        }

        /// <summary>
        /// Applies the static flag. When IR is inactive, the item is collapsed rather than
        /// disabled.
        /// </summary>
        public void CheckIRMenuItems()
        {

            if (!App.config.IsIRActive())
            {
                menuCreateARestorePonit.Visibility = Visibility.Collapsed;
            }
            else
            {
                menuCreateARestorePonit.IsEnabled = isIREnabled;
            }
        }

        /// <summary>
        /// The parameter shadows the static field, so this sets the item's state for this call only
        /// and leaves the shared flag alone.
        /// </summary>
        public void EnableIRMenuItems(bool isIREnabled)
        {
            if (!App.config.IsIRActive())
            {
                menuCreateARestorePonit.Visibility = Visibility.Collapsed;
            }
            else
            {
                menuCreateARestorePonit.IsEnabled = isIREnabled;
            }
        }

        void HideSomeMenu()
        {
            CheckCALTETIXIntroMenuItem();
            CheckBootDiskMenuItem();
            CheckVerifyMenu();
            CheckFreeSpaceMenu();

            // Tools collapses only when none of its four entries is Visible. For example, if boot
            // disk and intro are hidden but verify is visible, Tools stays shown.
            if (     menuBootDisk.Visibility != Visibility.Visible
                   && menuVerify.Visibility != Visibility.Visible
                   && menuFreeSpace.Visibility != Visibility.Visible
                   && menuShowCALTETIXIntro.Visibility != Visibility.Visible)
            {
                menuTools.Visibility = Visibility.Collapsed;
            }

            // The checks that follow do not touch Tools entries, so they run after the Tools
            // decision.
            CheckUpdateManager();

            CheckHidemenuRegister();
            CheckHidemenuTechnicalSupport();
            CheckIRMenuItems();
        }

        /// <summary>
        /// Register is hidden when offline mode is forced or the product is already registered.
        /// RegisterNow calls this again, so a registration that succeeds hides it at once.
        /// </summary>
        void CheckHidemenuRegister()
        {
            try
            {
                // If the certificate query throws, the item keeps its current visibility.
                if (RxCertificates.ForceOffline || RxCertificates.Registered)
                {
                    menuRegister.Visibility = Visibility.Collapsed;
                }
            }
            catch
            {
            }
        }
        void CheckHidemenuTechnicalSupport()
        {
            try
            {
                // Support is hidden only in forced offline mode; registration does not affect it.
                if (RxCertificates.ForceOffline)
                {
                    menuTechnicalSupport.Visibility = Visibility.Collapsed;
                }
            }
            catch
            {
            }
        }

        void CheckBootDiskMenuItem()
        {
            // Boot disk creation stays visible only when config allows it.
            if (!App.config.IsShowDRecovery())
            {
                menuBootDisk.Visibility = Visibility.Collapsed;
            }
        }

        void CheckCALTETIXIntroMenuItem()
        {
            // The intro toggle is shown only in CALTETIX-only mode.
            if (!PConfig.IsEnableCALTETIXOnly())
            {
                menuShowCALTETIXIntro.Visibility = Visibility.Collapsed;
            }
        }
        void CheckVerifyMenu()
        {
            string TLA = App.config.GetMemberProductTLA();
        }

        void CheckFreeSpaceMenu()
        {
            string TLA = App.config.GetMemberProductTLA();
        }

        void CheckUpdateManager()
        {
            // Updates are hidden when turned off in config or when only CALTETIX is enabled.
            if (!App.config.IsShowUpdate() || PConfig.IsEnableCALTETIXOnly())
            {
                menuUpdate.Visibility = Visibility.Collapsed;
            }
        }

        #endregion method

        private void OnExit(object sender, RoutedEventArgs e)
        {
            // Exit closes the main window instead of shutting the application down directly.
            Application.Current.MainWindow.Close();
        }

        private void OnAbout(object sender, RoutedEventArgs e)
        {
            AboutDialog dlg = new AboutDialog();
            // With the main window as owner, the About dialog stays centered on top of the app and
            // out of the taskbar.
            dlg.Owner = Application.Current.MainWindow as MainWindow; ;
            dlg.ShowInTaskbar = false;
            dlg.ShowDialog();
        }

        private void OnIntro(object sender, RoutedEventArgs e)
        {
            LearnMoreWindow dlg = new LearnMoreWindow(false);
            dlg.ShowDialog();
        }

        private void OnHelp(object sender, RoutedEventArgs e)
        {
            App.config.OpenHelp(string.Empty);
        }

        private void OnVerifyTool(object sender, RoutedEventArgs e)
        {
            VerifyToolDlg dlg = new VerifyToolDlg('0');
            dlg.Owner = Application.Current.MainWindow as MainWindow;
            dlg.ShowInTaskbar = false;
            dlg.ShowDialog();
        }

        private void OnLoadedShowCALTETIXIntroMenuItem(object sender, RoutedEventArgs e)
        {
            // The check mark is synced with the stored flag each time the item loads.
            menuShowCALTETIXIntro.IsChecked = Utils.GetShowCALTETIXIntroDialogFlag();
        }

        private void OnShowCALTETIXIntro(object sender, RoutedEventArgs e)
        {
            // The current check state is flipped, stored and then shown. For example, a checked
            // item saves false and becomes unchecked.
            bool bIsChecked = !menuShowCALTETIXIntro.IsChecked;
            Utils.SetShowCALTETIXIntroDialogFlag(bIsChecked);
            menuShowCALTETIXIntro.IsChecked = bIsChecked;
        }

        private void OnFreeSpace(object sender, RoutedEventArgs e)
        {
            FreeSpaceVeiryWindow dlg = new FreeSpaceVeiryWindow(BOTEngineWrapper.ActionType.FREE_DISK_SPACE);
            dlg.Owner = Application.Current.MainWindow as MainWindow;
            dlg.ShowInTaskbar = false;
            dlg.ShowDialog();
        }

        /// <summary>
        /// OnBootDisk - Start Boot Disk Dialog
        /// </summary>
        private void OnBootDisk(object sender, RoutedEventArgs e)
        {
            // With no optical drive, the method shows a notice and returns before BootDisk is
            // created.
            if (RestoreVolume.GetDeviceVolume(RestoreVolume.RESTORE_DEVICE_TYPE.DEVICE_OPTICAL).Count <= 0)
            {
                CommonDialog.ShowOKCancelDlg(string.Empty, (string)Application.Current.TryFindResource("strNoCDDriver"), false, Application.Current.MainWindow);
                return;
            }

            BootDisk dlg = new BootDisk();
            dlg.Owner = Application.Current.MainWindow as MainWindow;
            dlg.ShowInTaskbar = false;
           System.Nullable<bool> result = dlg.ShowDialog();

           // Only a true result records that a boot disk was made; false or null records nothing.
           if (result == true)
           {
               Utils.SetAlreadyCreateBootDisk();
           }
          
        }

        private void OnUpdate(object sender, RoutedEventArgs e)
        {
            // The false argument is passed through to the update check as is.
            RxCertificates.CheckForUpdates(false);
        }

        private void RegisterNow(object sender, RoutedEventArgs e)
        {
            RxCertificates.Register(true);
            // Visibility is checked again at once so the menu reflects the outcome of
            // registration.
            CheckHidemenuRegister();
        }

        private void TechnicalSupport(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any failure to build the redirect URL or start the process is swallowed, so the
                // click then does nothing visible.
                System.Diagnostics.Process.Start(Functions.CreateRedirectURL("Support"));
            }
            catch (Exception)
            { }
        }

        private void OnCreateARestorePonit(object sender, RoutedEventArgs e)
        {
            // A restore point is requested with an empty string argument.
            IRAction.CreateIRRestorepoint(string.Empty);
        }
    }
}
