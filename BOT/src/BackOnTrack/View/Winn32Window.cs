/*
 * Wraps a raw window handle in the Windows Forms IWin32Window interface, so that handle can be
 * passed to Windows Forms calls that take that interface.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Windows.Forms;

namespace BackOnTrack.View
{
    public class Winn32Window : System.Windows.Forms.IWin32Window
    {
        private IntPtr _handle;

        public Winn32Window(IntPtr handle)
        {
            _handle = handle;
        }
        #region IWin32Window Members

        /// <summary>
        /// Implemented explicitly, so Handle is reachable only through an IWin32Window reference
        /// and not on the class itself.
        /// </summary>
        IntPtr System.Windows.Forms.IWin32Window.Handle
        {
            get { return _handle; }
        }

        #endregion
    }
}
