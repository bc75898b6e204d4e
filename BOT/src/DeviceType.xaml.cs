using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BOTEngineWrapper;

namespace BOT.UI.Control
{
    /// <summary>
    /// One row of DestinationListBox: 0 hard disk, 1 writable optical, 2 network share. The
    /// network row takes a typed UNC path in tbRemotePath instead of a device from cmbDevicePath.
    /// </summary>
    public partial class DeviceType : UserControl
    {
        static readonly string[] deviceNameKeys = { "strTextHardDisk", "strTextCDDRvie", "strTexNetWork" };
        int imageIndex = 0;

        public int IndexInParent { get; set; }
        public ListBox ParentWnd { get; set; }
        public Window ParentWindow { get; set; }
        public DestinationListBox DestinationList { get; set; }

        public DeviceType()
        {
            InitializeComponent();
        }

        public int ImageIndex
        {
            get { return imageIndex; }
            set
            {
                imageIndex = value;
                tbnDevice.SetResourceReference(ContentProperty, deviceNameKeys[value]);
                if (value == (int)ProjectDestinationType_Interop.BOT_PRJ_DESTINATION_REMOTE_PATH)
                    tbRemotePath.Visibility = Visibility.Visible;
            }
        }

        public void InsertANetWorkPath(string path)
        {
            tbRemotePath.Text = path;
        }

        /// <summary>
        /// The combo box and the text box keep the mouse click, so the row is selected here.
        /// </summary>
        private void UserControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ParentWnd != null)
                ParentWnd.SelectedItem = this;
        }

        private void tbRemotePath_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (DestinationList != null)
                DestinationList.CheckNetworkInput();
        }
    }
}
