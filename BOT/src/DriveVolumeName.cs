/*
 * Tracks the machine's drives for display and selection. DriveVoluemName wraps one DriveInfo and
 * derives its letter, type flags, label and a display name built from resource strings.
 * LogicalVolumeManager is a singleton that holds allVolumes and the writable optical subset
 * wopticalVolumes. LoadAllVolumes fills the lists from DriveInfo.GetDrives and can add writable
 * optical drives reported by Engine.TheOnly.GetMedia. Device arrival and removal messages enter
 * through OnlDeviceChange, are moved onto the WPF dispatcher thread, and then update the
 * collections one drive letter at a time. Both insert paths first remove any entry with the same
 * name, so a letter is kept once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.IO;
using System.Management;
using Valletra.WPF.Windows.Interop;
using System.Windows;

namespace BOT
{
    /// <summary>
    /// A snapshot of one drive: Format or the setters fill the flags and labels, and afterwards
    /// only FormatOpticalDrivestring changes them.
    /// </summary>
    public class DriveVoluemName
    {
        char chDrive;
        string volumeLabel;
        string showName;
        string drivePath;
        bool isOptical;
        bool isWritableOptical;
        DriveType driveType;
        DriveInfo driveInfo;
        bool isFixedDisk;
        bool isDRDisk;
        bool? isInternalDisk= null;

        public DriveVoluemName()
        {
        }

        public DriveVoluemName(System.IO.DriveInfo drive)
        {
             driveInfo = drive;
             Format(drive);
        }

        /// <summary>
        /// Takes whatever DriveInfo takes, such as "E" or "E:\\"; an invalid name throws from the
        /// DriveInfo constructor.
        /// </summary>
        public DriveVoluemName(string driveName)
        {
            DriveInfo drive = new DriveInfo(driveName);
            driveInfo = drive;
            Format(drive);
        }

        /// <summary>
        /// Compares only the letter, both optical flags, the drive type and the fixed and DR flags.
        /// Label, path and DrivesStateChange are ignored, so an entry whose label alone changed
        /// still counts as equal.
        /// </summary>
        public bool IsEqual(DriveVoluemName _Right)
        {
            if (chDrive != _Right.chDrive)
                return false;
            if (IsOptical != _Right.IsOptical)
                return false;
            if (isWritableOptical != _Right.isWritableOptical)
                return false;
            if (driveType != _Right.driveType)
                return false;
            if (IsFixedDisk != _Right.IsFixedDisk)
                return false;
            if (IsDRDisk != _Right.IsDRDisk)
                return false;
            return true;
        }

        public bool IsOptical
        {

            get { return isOptical; }
            set { isOptical = value; }
        }

        public bool IsWritableOptical
        {
            get
            {
                return isWritableOptical;
            }
          
                set { isWritableOptical = value; }
        }

        public DriveType VolumeType { get { return driveType; }  }
        public DriveInfo DriveInfos
        {
            get { return driveInfo; }
            set { driveInfo = value; }
        }


        /// <summary>
        /// Returns the free bytes, or -1 when the query fails. isLost is true only when the drive
        /// is no longer found, which tells a vanished drive (-1, true) from another failure (-1,
        /// false).
        /// </summary>
        public long GetFreeSpace(ref bool isLost)
        {
            isLost = false;
            long retsutl = 0;
            try
            {
                retsutl = DriveInfos.AvailableFreeSpace;
            }
            catch (DriveNotFoundException)
            {
                isLost = true;
                retsutl = -1;
            }
            catch
            {
                retsutl = -1;
            }
            return retsutl;
        }

        public bool IsFixedDisk
        {
            get { return isFixedDisk; }
            set { isFixedDisk = value; }

        }

        /// <summary>
        /// Format sets this only for DriveType.Fixed, while IsFixedDisk also covers removable and
        /// RAM drives.
        /// </summary>
        public bool IsDRDisk
        {
            get { return isDRDisk; }

            set { isDRDisk = value; }

        }

        /// <summary>
        /// Computed once and cached, and only while IsFixedDisk is true; for other drives it stays
        /// null and the engine is not asked.
        /// </summary>
        public bool? IsInternalDisk
        {
            get
            {
                if(isInternalDisk.HasValue)
                {
                    return isInternalDisk;
                }
                if(IsFixedDisk)
                {
                    isInternalDisk =  Engine.TheOnly.IsInternalDisk(DriveLetter);
                }
                return isInternalDisk;
            }
            set
            {
                isInternalDisk = value;
            }
        }

        public DriveType DriveDeviceType
        {
            get
            {
                return driveType;
            }
            set
            {
                driveType = value;
            }
        }
       

        public char DriveLetter
        {
            get { return chDrive; }
            set { chDrive = value; }

        }

        public string VolumeLabel
        {
            get { return volumeLabel; }
            set { volumeLabel = value; }
        }

        public string ShowName
        {
            get { return showName; }
            set { showName = value; }

        }

        /// <summary>
        /// Falls back to the letter plus ":\\" when no path is set and caches it. For example, 'E'
        /// gives "E:\\".
        /// </summary>
        public string DrivePath
        {
            get 
            {
                if (drivePath == null || drivePath == "")
                    drivePath = DriveLetter + ":\\";
                return drivePath; 
            }
            set { drivePath = value; }

        }

        /// <summary>
        /// LogicalVolumeManager sets this to Added or Removed when optical media arrives or leaves
        /// while the entry stays listed.
        /// </summary>
        public DiskWrap.DriveStateChange DrivesStateChange
        {
            get;
            set;
        }


        /// <summary>
        /// Fills every derived property and returns this. Only the first character of drive.Name
        /// becomes the letter, so "E:\\" gives 'E'. Fixed and RAM drives are formatted by
        /// Utils.FormatVolumeLabelAndLetter. Removable, CD-ROM and network drives use the
        /// strTextFormatDisk resource with a label chosen for their type. Any other type shows the
        /// bare label.
        /// </summary>
        public DriveVoluemName Format(DriveInfo drive)
        {
            DriveType driveType = drive.DriveType;
            DriveLetter = drive.Name.Substring(0, 1).ToCharArray()[0];
            DriveDeviceType = driveType;
            // Reading VolumeLabel on a drive that is not ready throws, so the label is read only
            // for ready non-optical drives; otherwise it stays unset.
            if (drive.DriveType != DriveType.CDRom)
            {
                if (drive.IsReady)
                    VolumeLabel = drive.VolumeLabel;
            }
            DriveInfos = drive;
            DrivePath = drive.Name;
            ShowName = VolumeLabel;
            IsFixedDisk = (driveType == DriveType.Fixed) || (driveType == DriveType.Removable) || (driveType == DriveType.Ram);
            IsDRDisk = (driveType == DriveType.Fixed);
            if ((driveType == DriveType.Fixed) || (driveType == DriveType.Ram))
            {
                FormatHardVolumestring();
            }
            else if (driveType == DriveType.Removable)
            {
                FormatRemovableVolumestring();
            }
            else if (driveType == DriveType.CDRom)
            {
                IsOptical = true;
                FormatOpticalDrivestring("");
            }
            else if (driveType == DriveType.Network) // 增加对网络路径的识别
            {
                FormatNetWorkDrivestring();
            }
            else
            {
                ShowName = VolumeLabel;
            }
            return this;
        }

        private void FormatHardVolumestring()
        {
            ShowName = Utils.FormatVolumeLabelAndLetter(VolumeLabel, DriveLetter);
        }

        /// <summary>
        /// An empty label is replaced by a generic removable-disk text. The format receives the
        /// label as argument 0 and the letter as argument 1.
        /// </summary>
        private void FormatRemovableVolumestring()
        {
            if (VolumeLabel == "")
                VolumeLabel = (System.Windows.Application.Current.TryFindResource("strTextRemovableDiskVolumeLabel")) as string;
            string strFormat = System.Windows.Application.Current.TryFindResource("strTextFormatDisk") as string;
            ShowName = string.Format(strFormat, VolumeLabel, DriveLetter);
        }

        /// <summary>
        /// This is public so the manager can relabel a writable optical drive with the media name
        /// it got from the engine. An empty label falls back to the generic optical text. label
        /// must not be null, because its Length is read.
        /// </summary>
        public void FormatOpticalDrivestring(string label)
        {
            if (label.Length > 0)
                VolumeLabel = label;
            else
                VolumeLabel = (System.Windows.Application.Current.TryFindResource("strTextCDDRvie")) as string;
            string strFormat = System.Windows.Application.Current.TryFindResource("strTextFormatDisk") as string;
            ShowName = String.Format(strFormat, VolumeLabel, DriveLetter);
        }

        private void FormatNetWorkDrivestring()
        {
            VolumeLabel = (System.Windows.Application.Current.TryFindResource("strTexNetWork")) as string;
            string strFormat = System.Windows.Application.Current.TryFindResource("strTextFormatDisk") as string;
            ShowName = String.Format(strFormat, VolumeLabel, DriveLetter);
        }
    }

    /// <summary>
    /// A singleton that owns the lists the UI binds to. The entries in wopticalVolumes are the same
    /// objects that are also in allVolumes, so the two collections are changed together.
    /// </summary>
    class LogicalVolumeManager
    {
        static readonly LogicalVolumeManager _theOneandOnly = new LogicalVolumeManager();

        public ObservableCollection<DriveVoluemName> wopticalVolumes = new ObservableCollection<DriveVoluemName>();
        public ObservableCollection<DriveVoluemName> allVolumes = new ObservableCollection<DriveVoluemName>();

        private LogicalVolumeManager() { }

        public static LogicalVolumeManager TheOnly { get { return _theOneandOnly; } }

        public delegate void OnlDeviceChangeDelegate(IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// The collections it changes are handed to WPF controls, so the handling is invoked
        /// synchronously on the application dispatcher.
        /// </summary>
        public static void OnlDeviceChange(IntPtr wParam, IntPtr lParam)
        {
          
            OnlDeviceChangeDelegate deviceChange = new OnlDeviceChangeDelegate(DeviceChange);
            System.Windows.Application.Current.Dispatcher.Invoke(deviceChange, wParam, lParam);
        }

        /// <summary>
        /// Only device arrival and remove-complete are handled; any other wParam is ignored.
        /// </summary>
        private static void DeviceChange(IntPtr wParam, IntPtr lParam)
        {
            if (wParam.ToInt32() == (int)DiskWrap.WM_DEVICECHANGE.WmDevicechangeDeviceArrival)
            {
                SignalDeviceChange(DiskWrap.DriveStateChange.Added, lParam);
            }
            else if (wParam.ToInt32() == (int)DiskWrap.WM_DEVICECHANGE.WmDevicechangeDeviceRemoveComplete)
            {
                SignalDeviceChange(DiskWrap.DriveStateChange.Removed, lParam);
            }
        }

        /// <summary>
        /// In the broadcast header, the 32-bit field at byte offset 4 is the device type, and only
        /// volume notifications are decoded further. The full list is loaded first. Then each drive
        /// in dbcv_unitmask is handled in turn: the mask is passed by reference, and the loop ends
        /// when "?:" comes back.
        /// </summary>
        private static void SignalDeviceChange(DiskWrap.DriveStateChange state, IntPtr lParam)
        {
            int deviceType = Marshal.ReadInt32(lParam, 4);
            if (deviceType == (int)DiskWrap.DBT_DEVTYP.DbtDevtypVolume)
            {
                DEV_BROADCAST_VOLUME vol = (DEV_BROADCAST_VOLUME)Marshal.PtrToStructure(lParam, typeof(DEV_BROADCAST_VOLUME));
                TheOnly.LoadAllVolumes(true, false);
                int maskTemp = vol.dbcv_unitmask;
                while (true)
                {
                   String unitName = Utils.ToUnitNameAndClear(ref maskTemp);
                    if (unitName == "?:")
                    {
                        return;
                    }

                    if (state == DiskWrap.DriveStateChange.Added)
                    {
                        TheOnly.AddOneDriveInfo(unitName);
                    }
                    else
                    {
                        TheOnly.RemoveOneDriveInfo(unitName);
                    }

                }

            }
        }

        /// <summary>
        /// A CD-ROM letter that is already listed is marked Added and re-inserted, and it is kept
        /// unless its flags changed. An unlisted CD-ROM letter makes the writable optical entries
        /// reload instead. Other drive types are inserted or replaced directly.
        /// </summary>
        public void AddOneDriveInfo(string driveName)
        {
            DriveInfo drInfo = new DriveInfo(driveName);
            if (drInfo.DriveType == DriveType.CDRom)
            {
                DriveVoluemName volume = Find(drInfo.Name, allVolumes);
                if (volume == null)
                {
                    RefereshWOptical();
                    return;
                }
                volume.DrivesStateChange = DiskWrap.DriveStateChange.Added;
            }
            InserttoALlVolumes(drInfo);
        }


        /// <summary>
        /// An optical entry whose letter still reports CD-ROM is kept and only marked Removed,
        /// because the drive is still there without media. A non-optical removal rescans all
        /// drives.
        /// </summary>
        public void RemoveOneDriveInfo(string driveName)
        {
            DriveInfo drInfo = new DriveInfo(driveName);
            DriveVoluemName volume = Find(driveName, allVolumes);
            if (volume == null)
                return;
            if (volume.IsOptical)
            {
                if (drInfo.DriveType == DriveType.CDRom)
                {
                    volume.DrivesStateChange = DiskWrap.DriveStateChange.Removed;
                    return;
                }
                // The reload below only drops writable optical entries, so a read-only one is
                // taken out here.
                allVolumes.Remove(volume);
                RefereshWOptical();
            }
            else
            {
                RefereshAllVolumes();
            }
        }

        /// <summary>
        /// LoadWOpticalVolumes only loads into an empty list, so clearing wopticalVolumes first
        /// makes it query the engine again. The loop runs backwards so that a removal does not
        /// shift entries not yet visited.
        /// </summary>
        public void RefereshWOptical()
        {
            wopticalVolumes.Clear();
            int count = allVolumes.Count;
            for (int i = count - 1; i >= 0; i--)
            {
                DriveVoluemName volume = allVolumes[i];
                if(volume.IsWritableOptical)
                {
                    allVolumes.Remove(volume);
                }
            }
            LoadWOpticalVolumes();
        }

        public bool IsExists(string driveName, DriveInfo[] allDrives)
        {
            DriveInfo drInfo = null;
            foreach (DriveInfo dr in allDrives)
            {
                if (dr.Name == driveName)
                {
                    drInfo = dr;
                    break;
                }
            }
            return (drInfo != null);

        }

        /// <summary>
        /// Inserts or updates every current drive, then drops entries missing from that same
        /// snapshot. An exception is swallowed, and the list is returned in whatever state it
        /// reached.
        /// </summary>
        public ObservableCollection<DriveVoluemName> RefereshAllVolumes()
        {
            try
            {
                DriveInfo[] drives;
                drives = DriveInfo.GetDrives();
                foreach (DriveInfo dr in drives)
                {
                    InserttoALlVolumes(dr);
                }
                int count = allVolumes.Count;
                for (int i = count - 1; i >= 0; i--)
                {
                    DriveVoluemName volume = allVolumes[i];
                    if (!IsExists(volume.DriveInfos.Name, drives))
                    {
                        allVolumes.Remove(volume);
                    }
                }
            }
            catch
            {
            }
            return allVolumes;
        }

        /// <summary>
        /// Removes the first entry whose DrivePath equals drive.Name and returns at once, so the
        /// foreach never continues over a changed collection.
        /// </summary>
        private bool RemoveDrive(DriveInfo drive, ref ObservableCollection<DriveVoluemName> volumes)
        {
            foreach (DriveVoluemName volume in volumes)
            {
                if (volume.DrivePath == drive.Name)
                {
                    volumes.Remove(volume);
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Matches by substring rather than equality, so "E:" and "E:\\" both find the entry named
        /// "E:\\". The first match wins, and null means no match.
        /// </summary>
        public DriveVoluemName Find(string driveName, ObservableCollection<DriveVoluemName> volumes)
        {
            DriveVoluemName retdrive = null;
            foreach (DriveVoluemName volume in volumes)
            {
                if(volume.DriveInfos.Name.IndexOf(driveName) != -1)
                {
                    retdrive = volume;
                    break;
                }
            }
            return retdrive;
        }


        /// <summary>
        /// Returns true only when an entry was added. An existing entry with equal flags is kept,
        /// along with its label and DrivesStateChange; otherwise it is removed. Only fixed,
        /// removable, CD-ROM and network drives are added, so a RAM drive is left out.
        /// </summary>
        private bool InserttoALlVolumes(DriveInfo drive)
        {
            DriveVoluemName newVolume = new DriveVoluemName(drive);
            DriveVoluemName orgVolume = Find(drive.Name, allVolumes);
            if (orgVolume != null)
            {
                // A new object never carries the writable flag, which only the engine lookup sets.
                // Copying it over keeps IsEqual from seeing a false difference.
                if (orgVolume.IsWritableOptical)
                    newVolume.IsWritableOptical = true;
                if (orgVolume.IsEqual(newVolume))
                    return false;
                RemoveDrive(drive, ref allVolumes);//防止一个盘符出现二次
            }
            if ((newVolume.DriveDeviceType == DriveType.Fixed) ||
                (newVolume.DriveDeviceType == DriveType.Removable) ||
                (newVolume.DriveDeviceType == DriveType.CDRom)||
                (newVolume.DriveDeviceType == DriveType.Network))
            {
                allVolumes.Add(newVolume);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike InserttoALlVolumes, this has no type filter.
        /// </summary>
        private void AddtoALlVolumes(DriveVoluemName volume)
        {
            if (Find(volume.DriveInfos.Name, allVolumes) != null)
            {
                RemoveDrive(volume.DriveInfos, ref allVolumes);//防止一个盘符出现二次
            }
            allVolumes.Add(volume);
        }


        /// <summary>
        /// Rescans only while the list looks unfilled: at most two entries, or every entry is
        /// writable optical. For example, five entries with one writable optical means no rescan.
        /// onlyloadOne returns after the first drive and skips the writable load.
        /// LoadWOpticalVolumes takes the same lock again on this thread, which Monitor allows.
        /// </summary>
        public ObservableCollection<DriveVoluemName> LoadAllVolumes(bool isNeedloadWriable, bool onlyloadOne)
        {

            lock (this)
            {
                if ((allVolumes.Count <= 2) || (wopticalVolumes.Count == allVolumes.Count))
                {
                    try
                    {
                        DriveInfo[] drives = DriveInfo.GetDrives();
                        foreach (DriveInfo dr in drives)
                        {
                            InserttoALlVolumes(dr);
                            if (onlyloadOne)
                                return allVolumes;
                        }
                    }
                    catch (IOException e)
                    {
                        Utils.ShowOkMessage(e.Message);
                    }

                }
                if (isNeedloadWriable)
                    LoadWOpticalVolumes();
            }
            return allVolumes;
        }


        /// <summary>
        /// Queries the engine only when the list is empty, so repeated calls return the cached
        /// list. A key must be a single letter A–Z in either case, and a non-empty string value
        /// becomes the label. A key whose drive cannot be built is skipped, and any other exception
        /// ends the load silently.
        /// </summary>
        public ObservableCollection<DriveVoluemName> LoadWOpticalVolumes()
        {
            try
            {
                if (wopticalVolumes.Count == 0)
                {

                    lock (this)
                    {

                        Hashtable wDrives = Engine.TheOnly.GetMedia(BOTEngineWrapper.BootMediaType_Interop.BOOT_WRITABLE_OPTICAL);
                        foreach (DictionaryEntry item in wDrives)
                        {
                            string wname = item.Key as string;
                            DriveVoluemName wvolume = null;
                            try
                            {
                                if (wname != null && ((wname.Length == 1) && (wname.ToUpper()[0] >= 'A') && (wname.ToUpper()[0] <= 'Z')))
                                {
                                    wvolume = new DriveVoluemName(wname);
                                }
                                else
                                {
                                    wvolume = null;
                                }
                            }
                            catch { }

                            if (wvolume != null)
                            {
                                string vname = item.Value as string;
                                if (vname != null && 0 < vname.Length)
                                {
                                    wvolume.FormatOpticalDrivestring(vname);
                                }
                                wvolume.IsWritableOptical = true;
                                wopticalVolumes.Add(wvolume);
                                AddtoALlVolumes(wvolume);
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return wopticalVolumes;
        }
    }
}
