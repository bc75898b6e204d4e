/*
 * A WPF user control that lists backup destinations as DeviceType rows and tracks which one the
 * user picked. Row 0 holds fixed or DR disks, row 1 writable optical drives and row 2 a network
 * path. GetDataSources fills and filters each row's combo box, and SetDestination then selects the
 * row and drive matching the stored Destination string. GetSelected reads the selection back into
 * Destination, IsNetWork, IsOptical, the free-space figure and the isLost flag, and
 * CheckDestIsValid builds on it. Selection changes enable or disable the Next/OK button of the
 * hosting BackupWindow or FirstLaunch window and show or hide the lost-destination tip.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Controls;
using System.Management;
using System.Windows;
using BOTEngineWrapper;
using System.Windows.Data;
using BOT.UI.Control;
using Microsoft.Win32;
using System.Threading;

namespace BOT
{
    /// <summary>
    /// Interaction logic for DestinationListBox.xaml
    /// </summary>
    public partial class DestinationListBox : System.Windows.Controls.UserControl
    {
        public DestinationListBox()
        {
            InitializeComponent();
            // networkCredentials keeps a back-reference to this control, set once at construction.
            networkCredentials.destinationView = this;
        }

        #region event
        /// <summary>
        /// The filter keeps only items flagged IsDRDisk whose drive letter is not the first
        /// character of any volume from GetDRSelectedVolume, so a backup source cannot also be its
        /// destination; for example, a source "C:\" hides drive C. It needs ParentWindow to be a
        /// BackupWindow.
        /// </summary>
        ICollectionView GetDRDiskView(ref ComboBox cmbDestination)
        {
            ICollectionView driveView = CollectionViewSource.GetDefaultView(cmbDestination.DataContext);
            driveView.Filter = null;
            BackupWindow parentWnd = ParentWindow as BackupWindow;
            // This list is captured by the filter delegate below, so the sources selected at the
            // time of this call decide what the view shows until the filter is replaced.
            ArrayList listSource = parentWnd.GetDRSelectedVolume();
            driveView.Filter = delegate(object item)        //Filter conditions
            {
                DriveVoluemName drive_name = item as DriveVoluemName;
                bool isFixedVolumeInSource = false;
                foreach (string volume in listSource)
                {
                    // Only the first character of each source string is compared, so "D:\data" and
                    // "D:" both exclude drive D.
                    if (drive_name.DriveLetter == volume[0])
                    {
                        isFixedVolumeInSource = true;
                        break;
                    }
                }
                return drive_name.IsDRDisk == true && isFixedVolumeInSource == false;

            };
            return driveView;
        }

        /// <summary>
        /// Used when IsDR is false: the view shows every drive flagged IsFixedDisk and ignores the
        /// backup sources.
        /// </summary>
        ICollectionView GetDiskView(ref ComboBox cmbDestination)
        {
            ICollectionView driveView = CollectionViewSource.GetDefaultView(cmbDestination.DataContext);
            driveView.Filter = null;
            driveView.Filter = delegate(object item)        //Filter conditions
            {
                DriveVoluemName drive_name = item as DriveVoluemName;
                return drive_name.IsFixedDisk == true;

            };
            return driveView;
        }
        /// <summary>
        /// Every branch of the switch returns, so at most the first row is processed: its volumes
        /// are rebound and the DR or fixed-disk filter is reapplied according to IsDR. With no rows
        /// nothing happens.
        /// </summary>
        public void FilterDRDestinaion()
        {
            for (int iIdx = 0; iIdx < lstDest.Items.Count; iIdx++)
            {
                DeviceType item = this.lstDest.Items[iIdx] as DeviceType;
                item.IndexInParent = iIdx;
                switch (iIdx)
                {
                    case 0:
                        loaderVolumes.BindVolumestoUI(ref item.cmbDevicePath, true);
                        if (IsDR)
                            GetDRDiskView(ref item.cmbDevicePath);
                        else
                            GetDiskView(ref item.cmbDevicePath);
                        return;
                    default:
                        return;
                }
            }
        }
        /// <summary>
        /// When false, GetDataSources collapses row 2, so no network destination can be chosen.
        /// </summary>
        public bool enableNetworkDestType = false;
        protected VolumesLoaderToUI loaderOpticalVolumes = new VolumesLoaderToUI();
        protected VolumesLoaderToUI loaderVolumes = new VolumesLoaderToUI();

        /// <summary>
        /// Binds each row's data and wires it to this control and its window; rows past index 2 get
        /// only the wiring.
        /// </summary>
        public void GetDataSources()
        {
            for (int iIdx = 0; iIdx < lstDest.Items.Count; iIdx++)
            {
                DeviceType item = this.lstDest.Items[iIdx] as DeviceType;
                item.IndexInParent = iIdx;
                switch (iIdx)
                {
                    case 0:
                        loaderVolumes.BindVolumestoUI(ref item.cmbDevicePath, true);
                        if (IsDR)
                            GetDRDiskView(ref item.cmbDevicePath);
                        else
                            GetDiskView(ref item.cmbDevicePath);
                        break;
                    case 1:
                        loaderOpticalVolumes.LoadWOpticalVolumes(ref item.cmbDevicePath);
                        break;
                    case 2:
                        if (enableNetworkDestType == false)
                        {
                            item.Visibility = Visibility.Collapsed;
                            // continue skips the wiring below, so a collapsed network row gets no
                            // ParentWnd, ParentWindow or DestinationList.
                            continue;
                        }
                        break;
                    default:
                        break;
                }
                item.cmbDevicePath.Visibility = Visibility.Visible;
                item.ParentWnd = lstDest;
                item.ParentWindow = ParentWindow;
                item.DestinationList = this;
            }
        }
        /// <summary>
        /// Each row's combo box selects its last item (Count - 1, which is -1 and clears the
        /// selection when the list is empty), then row 1, the optical row, is selected when there
        /// are at least two rows.
        /// </summary>
        public void SetFirstLaunchDestination()
        {
            for (int iIdx = 0; iIdx < lstDest.Items.Count; iIdx++)
            {
                DeviceType item = this.lstDest.Items[iIdx] as DeviceType;
                if (item != null)
                    item.cmbDevicePath.SelectedIndex = item.cmbDevicePath.Items.Count - 1;
            }

            if (this.lstDest.Items.Count >= 2)
                this.lstDest.SelectedIndex = 1;
        }
        /// <summary>
        /// Matches the stored Destination against the rows. A UNC path (leading "\\") goes straight
        /// to row 2 and is inserted there; any other path is compared with DrivePath of every combo
        /// item, row by row. Without a match, the list ends with no selection when no project is
        /// loaded or the project already exists, and with row 0 selected and focused for a new
        /// project.
        /// </summary>
        public void SetDestination()
        {
            bool bFound = false;
            this.lstDest.SelectedIndex = -1;
            if (Destination != "")
            {
                // IsNetWork is only set here, never cleared, so it keeps whatever value it already
                // had.
                if (Destination.Substring(0, 2) == "\\\\")
                {
                    IsNetWork = true;
                }
                for (int i = 0; i < lstDest.Items.Count; i++)
                {
                    if (bFound)
                        break;
                    // Forcing i to 2 sends a network destination straight to the network row; the
                    // break below ends the loop after the first pass.
                    if (IsNetWork)
                        i = 2;

                    DeviceType deviceType = this.lstDest.Items[i] as DeviceType;

                    if (IsNetWork)
                    {
                        deviceType.InsertANetWorkPath(Destination);
                        this.lstDest.SelectedItem = deviceType;
                        bFound = true;

                        break;
                    }

                    foreach (DriveVoluemName item in deviceType.cmbDevicePath.Items)
                    {
                        // Each scanned item is selected in turn, so a row without a match ends
                        // with its last item selected.
                        deviceType.cmbDevicePath.SelectedItem = item;
                        if (item.DrivePath == Destination)
                        {
                            deviceType.cmbDevicePath.SelectedItem = item;
                            this.lstDest.SelectedItem = deviceType;
                            bFound = true;
                            break;
                        }
                    }
                }
            }
            if (!bFound && this.projectInfo == null)
            {
                lstDest.SelectedIndex = -1;
            }
            else if (!bFound && this.projectInfo != null && projectInfo.IsNewProject)
            {
                lstDest.SelectedIndex = 0;
                lstDest.Focus();
            }
            else if (this.projectInfo != null && projectInfo.IsNewProject == false && !bFound)
            {
                lstDest.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Resets isLost, then GetSelected(true) writes the selection into Destination. For a
        /// network path, Next is disabled during the connection check and re-enabled afterwards
        /// whatever the result, and the check's result is returned. Otherwise the result is false,
        /// with an error message, when the selection is lost.
        /// </summary>
        public bool CheckDestIsValid(Window parentWnd)
        {
            isLost = false;
            GetSelected(true);
            if (IsNetWork)
            {
                EnableNextButton(false);
                bool bRet = false;
                bRet = networkCredentials.CheckConnectionNetWork(Destination, true, ParentWindow);
                EnableNextButton(true);
                return bRet;
            }
            if (isLost)
            {
                Utils.ShowOkMessage("strBOTError_DestinationNotExist", parentWnd);
            }
            return !isLost;
        }

        /// <summary>
        /// Starts true; each GetSelected call updates it, and for non-optical drives GetFreeSpace
        /// may also change it through the ref argument.
        /// </summary>
        private bool isLost = true;
        /// <summary>
        /// Returns a display name for the selected row: the remote text box for a network row,
        /// DrivePath for the optical row (index 1) and ShowName for other drives. Free space is
        /// queried only for non-optical drives. When the selection is lost, the stored Destination
        /// plus the lost-tip text is returned instead. Destination is overwritten only when
        /// isNeedSetDest is true.
        /// </summary>
        public string GetSelected(bool isNeedSetDest)
        {
            freeSpaceDest = 0;
            IsNetWork = false;
            string name = "";
            DeviceType deviceType = this.lstDest.SelectedItem as DeviceType;
            if (deviceType == null)
            {
                isLost = true;
            }
            else
            {
                if (deviceType.ImageIndex == (int)ProjectDestinationType_Interop.BOT_PRJ_DESTINATION_REMOTE_PATH)
                {
                    IsNetWork = true;
                    // This value is overwritten at once by the text box contents on the next line.
                    name = deviceType.cmbDevicePath.SelectedItem as string;
                    name = deviceType.tbRemotePath.Text;
                    isLost = false;
                    if (isNeedSetDest)
                        Destination = name;
                }
                else if (deviceType != null)
                {
                    DriveVoluemName drive_name = (DriveVoluemName)deviceType.cmbDevicePath.SelectedItem;
                    if (drive_name != null)
                    {
                        if (isNeedSetDest)
                            Destination = drive_name.DrivePath;
                        // For an optical drive isLost is left unchanged here, so it keeps its
                        // earlier value; CheckDestIsValid clears it before calling.
                        IsOptical = (this.lstDest.SelectedIndex == 1 ? true : false);
                        if (!IsOptical)
                            name = drive_name.ShowName;
                        else
                            name = drive_name.DrivePath;

                        if(!IsOptical)
                            freeSpaceDest = drive_name.GetFreeSpace(ref isLost);
                    }
                    else
                    {
                        isLost = true;
                    }
                }
                else
                {
                    isLost = true;
                }
            }
            if (isLost)
            {
                name = this.Destination;
                name += tbDestLostTip.Text;
            }
            return name;
        }
        /// <summary>
        /// Filled by GetSelected for non-optical drives and reset to zero on each call.
        /// </summary>
        long freeSpaceDest = 0;
        /// <summary>
        /// Returns "" when no positive free space is known. Otherwise it fills the
        /// "strDiskspaceAvailable" resource with the formatted byte count as {0} and an empty {1}.
        /// </summary>
        public string GetFreeSpace()
        {
            if (freeSpaceDest <= 0)
                return "";
            string freeSpace = Utils.FormatByteCount((UInt64)freeSpaceDest);
            string strValue = Application.Current.TryFindResource("strDiskspaceAvailable") as string;
            return string.Format(strValue, freeSpace, "");
        }

        public void SetRemotepathIsValid(bool isValid)
        {
        }
        /// <summary>
        /// In a BackupWindow the button changes only while nCurPage is 1; in a FirstLaunch window
        /// btnOK is toggled; for any other window nothing happens.
        /// </summary>
        public void EnableNextButton(bool isEnabledNext)
        {
            BackupWindow parentWnd = ParentWindow as BackupWindow;
            if (parentWnd == null)
            {
                FirstLaunch firstLaunchWnd = ParentWindow as FirstLaunch;
                if (firstLaunchWnd != null)
                {
                    firstLaunchWnd.btnOK.IsEnabled = isEnabledNext;
                }
            }
            else
            {
                if (parentWnd.nCurPage == 1)
                    parentWnd.EnableNextButton(isEnabledNext);
            }
        }
        /// <summary>
        /// A network entry passes only if it is longer than two characters, starts with "\\" and
        /// satisfies Utils.IsRemotePath; "\\" alone fails the length test. Rows other than the
        /// network row return true and leave the button unchanged.
        /// </summary>
        public bool CheckNetworkInput()
        {
            DeviceType deviceType = this.lstDest.SelectedItem as DeviceType;
            bool bRet = true;
            if (deviceType != null && deviceType.ImageIndex == (int)ProjectDestinationType_Interop.BOT_PRJ_DESTINATION_REMOTE_PATH)
            {
                bool isUNCFormat = Utils.IsRemotePath(deviceType.tbRemotePath.Text);

                if (bRet && deviceType.tbRemotePath.Text.Length > 2 && deviceType.tbRemotePath.Text.Substring(0, 2) == "\\\\")
                {
                    bRet = true;
                }
                else
                {
                    bRet = false;
                }

                if (!isUNCFormat)
                    bRet = false;

                EnableNextButton(bRet);
            }

            return bRet;
        }
        /// <summary>
        /// Checks the chosen row's toggle and validates it. For a network row the combo-box result
        /// is replaced by CheckNetworkInput's, and the credentials panel is shown only for that
        /// row. The result then enables or disables Next, and for a loaded project the
        /// lost-destination tip is refreshed.
        /// </summary>
        public void CheckDestIsSelected()
        {
            bool bRet = true;
            DeviceType deviceType = this.lstDest.SelectedItem as DeviceType;
            if (deviceType != null)
            {
                deviceType.tbnDevice.IsChecked = true;
                if (deviceType.cmbDevicePath.SelectedItem == null)
                    bRet = false;

                if (deviceType.ImageIndex == (int)ProjectDestinationType_Interop.BOT_PRJ_DESTINATION_REMOTE_PATH)
                {
                    networkCredentials.Visibility = Visibility.Visible;
                    bRet = CheckNetworkInput();
                }
                else
                {
                    networkCredentials.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                bRet = false;
            }
            EnableNextButton(bRet);

            if (this.projectInfo != null)
                UpdateDeviceChange(this.projectInfo);
        }
        private void lstDest_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CheckDestIsSelected();
        }

        /// <summary>
        /// Loads the project's destination and, for a remote path with a stored user name, its
        /// credentials; the password is decrypted through the engine. An existing project's
        /// destination list is locked.
        /// </summary>
        public void UpdateUIFromEngine(ProjectInfo projectInfo)
        {
            this.projectInfo = projectInfo;

            Destination = projectInfo.prjDesc.destination;

            if (Utils.IsRemotePath(projectInfo.prjDesc.destination) && !string.IsNullOrEmpty(projectInfo.prjDesc.netWorkUserName))
            {
                networkCredentials.UserName = projectInfo.prjDesc.netWorkUserName;
                if (!string.IsNullOrEmpty(projectInfo.prjDesc.netWorkPassword))
                {
                    networkCredentials.Password = Engine.TheOnly.DecryptStringByKey(projectInfo.prjDesc.netWorkPassword);
                }
            }
            if (projectInfo.IsNewProject == false)
                lstDest.IsEnabled = false;

            tbDest.Text = projectInfo.prjDesc.destination;
        }

        /// <summary>
        /// The lost tip stays hidden for new projects, remote or optical destinations and existing
        /// paths; it is shown only for a local destination path that no longer exists.
        /// </summary>
        public void UpdateDeviceChange(ProjectInfo projectInfo)
        {
            if (projectInfo.IsNewProject || projectInfo.IsRemotePath() || projectInfo.IsOpticalDest || FileOperate.IsPathExists(projectInfo.prjDesc.destination))
            {
                spDest.Visibility = Visibility.Collapsed; 
                tbDestLostTip.Visibility = Visibility.Collapsed;
                return;
            }
            if (projectInfo.IsOpticalDest == false && FileOperate.IsPathExists(projectInfo.prjDesc.destination) == false)
            {
                spDest.Visibility = Visibility.Visible;
                tbDestLostTip.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Sleeps one second on the calling thread, then re-matches Destination against the lists
        /// and refreshes the lost tip.
        /// </summary>
        private void btnrRefreshDevice_Click(object sender, RoutedEventArgs e)
        {
            Thread.Sleep(1000);
            SetDestination();
            UpdateDeviceChange(projectInfo);
        }

        #endregion private event

        #region private member
        private bool isOptical = false;
        private bool isNetWork = false;
        public string m_strDestination = "";
        private ProjectInfo projectInfo;
        #endregion

        #region public member
        /// <summary>
        /// An empty value makes SetDestination skip matching altogether.
        /// </summary>
        public String Destination
        {
            set { m_strDestination = value; }
            get { return m_strDestination; }
        }
        public Window ParentWindow
        {
            get;
            set;
        }
        public bool IsDR
        {
            get;
            set;
        }
        public bool IsOptical
        {
            get { return isOptical; }
            set { isOptical = value; }
        }
        public bool IsNetWork
        {
            get { return isNetWork; }
            set { isNetWork = value; }
        }
        #endregion
    }
}
