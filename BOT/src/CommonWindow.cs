/*
 * Provides a base window and a restore point window. The base window hooks native window messages
 * and passes device-change notices to an overridable method. It also opens the help page named by
 * HelpLink on F1. Its Closing handler asks IsClose only when IsNeedAskBeforeClose is set and
 * DialogResult is not true. The restore window loads restore points into a bound collection,
 * confirms the chosen one and asks the project manager to restore it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Interop;


namespace BOT
{
    public class BaseWindow : Window
    {
        /// <summary>
        /// When true and DialogResult is not true, WindowClosing calls IsClose and cancels the
        /// close if IsClose returns false.
        /// </summary>
        public bool IsNeedAskBeforeClose { get; set; }
        public string HelpLink
        {
            get { return mHelpLink; }
            set { mHelpLink = value; }
        }
        /// <summary>
        /// This is the default page that F1 opens. Subclasses replace it through HelpLink.
        /// </summary>
        protected string mHelpLink = "bc_getting_started.html";
        public BaseWindow()
        {
            this.SourceInitialized += new EventHandler(Window_SourceInitialized);
            this.KeyDown += new KeyEventHandler(Window_KeyDown);
            Closing += new System.ComponentModel.CancelEventHandler(WindowClosing);
        }

        /// <summary>
        /// The native handle exists only from SourceInitialized onward, so the message hook is
        /// added here and not in the constructor.
        /// </summary>
        public virtual void Window_SourceInitialized(object sender, EventArgs e)
        {
            WindowInteropHelper _Helper = new WindowInteropHelper(this);
            HwndSource _Source = HwndSource.FromHwnd(_Helper.Handle);
            _Source.AddHook(new HwndSourceHook(this.WndProc));
        }

        public virtual void UpdateDeviceChange(IntPtr wParam, IntPtr lParam)
        {
            return;
        }

        /// <summary>
        /// The method never marks a message handled and returns zero. Every message, device change
        /// included, still gets default processing.
        /// </summary>
        public virtual IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            IntPtr ret = (IntPtr)0;
            handled = false;
            uint code = (uint)msg;
            if (code == Valletra.WPF.Windows.Interop.Win32.WM_DEVICECHANGE)
            {
                UpdateDeviceChange(wParam, lParam);
            }
            return ret;
        }

        void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.F1)
            {
                App.config.OpenHelp(mHelpLink); 
                e.Handled = true;
            }
        }
        /// <summary>
        /// By default a close is allowed once the dialog has succeeded or when asking is off.
        /// ActionWindow replaces this rule with a Yes/No prompt.
        /// </summary>
        public virtual bool IsClose()
        {
            if(DialogResult == true)
                return true;

            return !IsNeedAskBeforeClose;
        }

        public virtual void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A DialogResult of true always lets the window close. Otherwise the window stays open
            // whenever IsClose returns false.
            if (IsNeedAskBeforeClose == true && DialogResult != true)
                e.Cancel = !IsClose();
            else
                e.Cancel = false;
        }

    }
    /// <summary>
    /// RestoreIRWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RestoreIRWindow : BaseWindow
    {
        System.Collections.ObjectModel.ObservableCollection<RestorePoint> restorepointCollection = new System.Collections.ObjectModel.ObservableCollection<RestorePoint>();
        System.Collections.Generic.List<ProjectInfo> listProjectInfo = new System.Collections.Generic.List<ProjectInfo>();

        public RestoreIRWindow()
        {
            HelpLink = HelpFileName.helpsystem_rollback_restore;
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The bound collection is filled in place through ref, and then the first point is
            // selected.
            ProjectManager.TheOnlyManager.GetIRRestorepointlist(ref restorepointCollection);
            lstPonit.SelectedIndex = 0;
        }

        private void On_Cancel(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }

        private void On_OK(object sender, System.Windows.RoutedEventArgs e)
        {
            // With nothing selected, OK does nothing.
            if (lstPonit.SelectedIndex < 0) return;
            RestorePoint restorePoint = lstPonit.Items[lstPonit.SelectedIndex] as RestorePoint;
            string msg = string.Format((string)TryFindResource("strIRRestoreWarning"), restorePoint.PointDate, restorePoint.BackupType);

            System.Nullable<bool> result = CommonDialog.ShowYesNoDlg(string.Empty, msg, false, Application.Current.MainWindow);
            // Only an explicit Yes continues. No or a dismissed prompt (null) returns without
            // restoring.
            if (result != true) return;

            BOTError ret = ProjectManager.TheOnlyManager.IrStateRestore(restorePoint.IRStateId);
            // Success shows no message. Any other BOTError is mapped to a resource key and shown
            // over this window, which stays open in both cases.
            if (ret != BOTError.UTL_OK)
            {
                CommonDialog.ShowErrorMessage(ErrorArray.TheOnly.GetResourceKey(ret), this);
            }

        }
        public System.Collections.ObjectModel.ObservableCollection<RestorePoint> RestorepointCollection
        {
            get { return restorepointCollection; }
        }
    }
}
