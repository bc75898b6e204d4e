/*
 * Builds an observable list of Disk models, each holding partitions and logical volumes, that a
 * tree view can bind to. LoadDRSourceFromEngine asks the back-end engine to fill the shared static
 * volsInfo_cs, then turns its disk and partition records into models. LoadListDisk instead queries
 * WMI for disk drives, then their partitions, then the logical disks on each partition. Both
 * loaders set BOT.App.sTreeFinish to false while they run and back to true when done, so other
 * code can tell when the tree is being rebuilt. volsInfo_cs is static, so every ListDisk instance
 * reads and refreshes the same engine data.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Management;
using BOTEngineWrapper;

namespace DiskWrap
{
    /// <summary>
    /// Being an ObservableCollection, every Add and Clear raises change notifications, so a bound
    /// view updates while a loader is still running.
    /// </summary>
    public class ListDisk : System.Collections.ObjectModel.ObservableCollection<Disk>
    {
        //---------------------------------------------------
        public static EntireComputerInf_Interop volsInfo_cs = new EntireComputerInf_Interop();

        //---------------------------------------------------
        public static void GetDRVolumesInfo()
        {
            // set arrDiskInf for EntireComputerInf_Interop{}             
            volsInfo_cs.arrDiskInf = new DiskInf_Interop[1];		
            // Gives the engine one disk slot with 26 partition slots to write into before the ref
            // call below fills the structure in place.
            volsInfo_cs.arrDiskInf[0].arrPartInf = new PartInf_Interop[26];
            // get restore source from engine
            BOT.ProjectManager.TheOnlyManager.GetDRVolumesInfo(ref DiskWrap.ListDisk.volsInfo_cs); 
            
        }

        //---------------------------------------------------
        // return reference(EntireComputerInf_Interop class) of a variable volsInfo_cs
        public EntireComputerInf_Interop GetEntireComputerInf()
        {
            // Hands back the shared static object itself, so what a caller sees is whatever the
            // latest GetDRVolumesInfo call left there.
            return volsInfo_cs;
        }

        //---------------------------------------------------
        /// <summary>
        /// loading restore source from back-end engines
        /// </summary>
        /// <expamle>
        /// this.listDisk.LoadDRSourceFromEngine();           
        /// this.tvRestoreSource.ItemsSource = this.listDisk;              // Displaying in the tree view
        /// </expamle>
        public void LoadDRSourceFromEngine()
        {
            // The flag stays false if anything below throws, because it is set back to true only
            // on the normal path at the end.
            BOT.App.sTreeFinish = false;

            // reset ListDisk()
            this.Clear();

            // get volume information from engine
            GetDRVolumesInfo();            

            // make Disk Model
            foreach (DiskInf_Interop diskInf in ListDisk.volsInfo_cs.arrDiskInf ) {
                // Free space is derived rather than reported: a disk of 500 total bytes with 200
                // used bytes gets FreeSpace 300.
                Disk disk = new Disk(diskInf.nDiskIndex);
				disk.Size = diskInf.nDiskTotalBytes;
				disk.FreeSpace = diskInf.nDiskTotalBytes - diskInf.nDiskUsedTotalBytes;

				// Each partition record yields two models: an index-only Partition in Partitions
				// and a labelled one in LogicalDisks. Both lists therefore grow in step.
				foreach (PartInf_Interop partInf in diskInf.arrPartInf) {					
					Partition part = new Partition(partInf.nPartIndex);
					disk.Partitions.Add(part);

					// make Partition (Logical Disk) Model
					char driveLetter = (char)partInf.chDriveLetter;
					// The logical model is named from the drive label; its drive letter and path
					// are set just below.
					Partition logicalPart = new Partition(partInf.szDriveLabel);

					logicalPart.Index = partInf.nPartIndex;
					// DrivePath is first built from the raw letter. It is blanked when the letter
					// turns out to be outside 'A'..'Z'.
					logicalPart.DrivePath = driveLetter.ToString() + ":";
					// Only upper-case letters pass. For any other value, such as 0 or a lower-case
					// letter, DriveLetter takes the partition index cast to a char instead: index
					// 2 with letter 0 gives (char)2 and an empty DrivePath.
					if (driveLetter < 'A' || driveLetter > 'Z') {
						driveLetter = (char)partInf.nPartIndex;
						logicalPart.DrivePath = "";
					}
					logicalPart.DriveLetter = driveLetter;

					logicalPart.Size = partInf.nPartTotalBytes;
					// Same rule as for the disk: 100 total bytes with 40 used gives FreeSpace 60.
					logicalPart.FreeSpace = partInf.nPartTotalBytes - partInf.nPartUsedBytes;
					disk.LogicalDisks.Add(logicalPart);
				}
				// The disk joins the collection only after all of its partitions are attached, so
				// the view never shows a half-filled disk from this loader.
				this.Add(disk);
			} // foreach

			BOT.App.sTreeFinish = true;
		}

        //---------------------------------------------------
        public ListDisk()
        {                                    
        }

        /// <summary>
        /// Loads disks from WMI instead of the engine. Unlike LoadDRSourceFromEngine it does not
        /// call Clear, so its disks are appended to whatever the list already holds.
        /// </summary>
        public void LoadListDisk()
        {
            BOT.App.sTreeFinish = false;
            
            // Counts only disks that are actually added, so disk indexes stay contiguous even when
            // a drive is skipped below.
            int CountForDisk = 0;

            using (ManagementObjectSearcher searchDisk = new ManagementObjectSearcher("select DeviceID, Model, size from Win32_DiskDrive "))
            using (ManagementObjectCollection diskLists = searchDisk.Get())
            foreach (ManagementObject diskDrive in diskLists)
            {
                // Each disk also carries a Partition-typed diskInfo that shares the disk's index.
                Partition diskInformation = new Partition(CountForDisk);
                Disk newDisk = new Disk(CountForDisk);
                int CountForPartition = 0;
                newDisk.diskInfo = diskInformation;
                ulong diskSize = 0;
                try
                {
                    // A drive whose Size is missing or cannot be parsed is skipped entirely by the
                    // continue. CountForDisk is not advanced for it.
                    diskSize = ulong.Parse((diskDrive["Size"].ToString()));
                }
                catch (Exception)
                {
                    continue;
                }
                newDisk.Size = diskSize;

                // The doubled braces are escapes for String.Format, so the WQL gets literal braces
                // around the object path. The query walks from this drive to its partitions.
                string query = string.Format("associators of {{Win32_DiskDrive.DeviceID='{0}'}} where AssocClass = Win32_DiskDriveToDiskPartition", diskDrive["DeviceID"]);
                using (ManagementObjectSearcher searchPartition = new ManagementObjectSearcher(query))
                using (ManagementObjectCollection partitionLists = searchPartition.Get())
                foreach (ManagementObject diskPartition in partitionLists)
                {
                    // Partition placeholders are numbered from 0 again on each disk, in the order
                    // WMI returns them.
                    Partition newPartition = new Partition(CountForPartition);
                    newDisk.Partitions.Add(newPartition);
                    CountForPartition++;
                    if (diskPartition != null)
                    {
                        // Second hop: from the partition to the logical disks mapped onto it.
                        string volumeQuery = string.Format("associators of {{Win32_DiskPartition.DeviceID='{0}'}} where AssocClass = Win32_LogicalDiskToPartition", diskPartition["DeviceID"]);
                        using (ManagementObjectSearcher searchVolume = new ManagementObjectSearcher(volumeQuery))
                        using (ManagementObjectCollection queryObjs = searchVolume.Get())
                        foreach (ManagementObject queryObj in queryObjs)
                        {
                            if (queryObj != null)
                            {
                                // Looks up the logical disk by its name, such as "C:", to read its
                                // size and volume label.
                                ManagementObject volumeInfo = new ManagementObjectSearcher(string.Format("select  Size, VolumeName from Win32_LogicalDisk where Name='{0}'", queryObj["Name"])).First();
                                if (volumeInfo != null)
                                {
                                    // Model is set only once some volume has been found, so a
                                    // drive with no logical volume keeps its default Model.
                                    newDisk.Model = diskDrive["Model"].ToString();
                                    // A volume whose VolumeName is null gets no model. One with an
                                    // empty label still gets one.
                                    if (volumeInfo["VolumeName"] != null)
                                    {
                                        Partition newLogVolume = new Partition(volumeInfo["VolumeName"].ToString());
                                        newLogVolume.DrivePath = queryObj["Name"] as string;
                                        // The logical disk Size is unboxed straight to ulong. The
                                        // drive Size above is parsed from its string form instead.
                                        newLogVolume.Size = (ulong)volumeInfo["Size"];
                                        newDisk.LogicalDisks.Add(newLogVolume);
                                    }
                                }
                            }
                        }
                    }
                }
                // Incremented only after a drive passes the size check; see CountForDisk above.
                CountForDisk++;
                this.Add(newDisk);
            }

            BOT.App.sTreeFinish = true;
        }

        /// <summary>
        /// Selects the first logical volume of the first disk. Nothing is selected when the list or
        /// that disk's volume list is empty.
        /// </summary>
        private void SetDefaultVolume()
        {
            // Volume Select
            if (this.Count > 0)
            {
                Disk disk = this[0];
                if (disk.LogicalDisks.Count > 0)
                    disk.LogicalDisks[0].IsSelected = true;
            }
        }

        //---------------------------------------------------
        public Disk this[string name]
        {
            // A linear search that returns the first disk whose Name equals the key. It returns
            // null when none matches, including on an empty list.
            get
            {
                foreach (Disk disk in this)
                {
                    if (disk.Name == name)
                        return disk;
                }
                return null;
            }
        }
    }
}
