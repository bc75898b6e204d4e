/*
 * Topmost dialog for choosing a default destination from lstDest on first launch. The list loads
 * its data sources in the constructor and selects the first-launch destination once the window is
 * loaded; OK stores the selection only if lstDest accepts it. While open, the window hooks its own
 * message loop to forward device-change messages to LogicalVolumeManager and to cancel AutoPlay.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Management;


using Valletra.WPF.Windows.Interop;
using System.Windows.Input;
namespace BOT
{
    /// <summary>
    /// Interaction logic for firstlaunch.xaml
    /// </summary>
    public partial class FirstLaunch : Window
    {
        #region fields
        private uint _QueryCancelAutoPlayMsgID = 0;
        #endregion fields

        public FirstLaunch()
        {
            // Subscribed before the window gets a handle, so the hook is in place as soon as the
            // HWND exists.
            SourceInitialized += new EventHandler(MainWindow_SourceInitialized);
            Topmost = true;
            InitializeComponent();
            lstDest.ParentWindow = this;
            lstDest.GetDataSources();
            Loaded += new RoutedEventHandler(Window_Loaded);
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            lstDest.SetFirstLaunchDestination();
        }

        private void txtAnotherDevice_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            App.config.OpenHelp("");
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
           
            lstDest.GetSelected(true);

            // If the destination is rejected, the window stays open with no result set.
            if (lstDest.CheckDestIsValid(this))
            {
               Utils.SetDefaultDestination(lstDest.Destination);
               DialogResult = true;
               Close();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        #region Listen media insert
        private void MainWindow_SourceInitialized(object sender, EventArgs e)
        {
            WindowInteropHelper ph = new WindowInteropHelper(this);
            HwndSource hs = HwndSource.FromHwnd(ph.Handle);
            hs.AddHook(WndProc);

            //QueryCancelAutoPlay
            if (_QueryCancelAutoPlayMsgID == 0)
            {
                // RegisterWindowMessage returns the same ID for the same name system-wide, so it
                // is fetched once and compared in WndProc.
                _QueryCancelAutoPlayMsgID = Win32.RegisterWindowMessage("QueryCancelAutoPlay");
            }
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            int result = 0x0;
            handled = false;

            switch ((uint)msg)
            {
                case Win32.WM_DEVICECHANGE:
                    {
                        LogicalVolumeManager.OnlDeviceChange(wParam, lParam);

                        break;
                    }
                default:
                    {
                        // Answering the registered QueryCancelAutoPlay message with 1 tells
                        // Windows to cancel AutoPlay for media inserted while this window is in
                        // the foreground.
                        if (msg == _QueryCancelAutoPlayMsgID)
                        {
                            handled = true;
                            result = 1;
                        }
                        break;
                    }
            }

            return new IntPtr(result);
        }
        #endregion
    }
}
