/*
 * Data objects for disks, partitions and the whole-computer entry, with display strings built from
 * application resources. DeviceInfo holds the shared name, sizes and selection flag and formats a
 * used-of-total size string. Partition, EntireComputer and Disk each add a ShowName built in its
 * own way, and Disk owns two observable lists of Partition objects, one for partitions and one for
 * logical disks. The display getters read Application.Current.Resources, so they need a running
 * WPF application with those resources loaded.
 */
using System;
using System.Text;
using System.Management;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Interop;

namespace DiskWrap
{
    public class DeviceInfo
    {
        private string _name;
        protected string showName;
        private bool isSelected;
        private string _formattedSize ="";

        public int Index { get; set; }
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// The size in bytes
        /// </summary>
        public ulong Size { get; set; }
        /// <summary>
        /// Formatted size, including Application resource and Util
        /// </summary>
        public string FormattedSize
        {
            // Built anew on each read. The used amount is Size minus FreeSpace, not UsedSpace, so
            // both Size and FreeSpace must be set first; the resource string supplies the layout,
            // with the used figure as argument 0 and the total as argument 1.
            get
            {
                string strUsedSpace = Application.Current.Resources["strUsedSpace"] as string;
                _formattedSize = string.Format(strUsedSpace, BOT.Utils.FormatByteCount(Size - FreeSpace), BOT.Utils.FormatByteCount(Size));

                return _formattedSize;
            }
        }


        public ulong UsedSpace { get; set; }
        public ulong FreeSpace { get; set; }


        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                // Only the field changes; no change notification is raised here.
                if (value != isSelected)
                {
                    isSelected = value;
               }
            }
        }

    }

    public class Partition : DeviceInfo
    {            
        string drivePath;
        int    chDriveLetter;

        public Partition(string name)
            : base()
        {
            Name = name;
        }

        public Partition(int index)
            : base()
        {
            Index = index;
        }
        
        public string DrivePath
        {
            get
            {
                return drivePath;
            }
            set
            {
                drivePath = value;
            }
        }
        
        public int DriveLetter  
        {
            get
            {
                return chDriveLetter;
            }
            set
            {
                chDriveLetter = value;
            }
        }

        public string ShowName
        {
            get
            {
                // With no drive path the bare name is shown; otherwise the first character of
                // DrivePath is passed as the letter, so a path of C:\ passes 'C'.
                if (string.IsNullOrEmpty(DrivePath))
                {
                    showName = Name;
                }
                else {
                    showName = BOT.Utils.FormatVolumeLabelAndLetter(Name, DrivePath[0]);
                }
                
                return showName;
            }
        }
    }
    public class EntireComputer : DeviceInfo
    {
        public string ShowName
        {
            get 
            {

                // Each read overwrites Name with the resource title, so Name holds that title
                // after the first read.
                Name = Application.Current.Resources["strECTitle"] as string;

                return Name;
            }
        }
    }


    public class Disk : DeviceInfo
    {
        private ObservableCollection<Partition> arrayPartition = new ObservableCollection<Partition>();
        private ObservableCollection<Partition> arrayLogicalDisk = new ObservableCollection<Partition>();
        public Partition diskInfo;

        #region constructor/destructor
        internal Disk(int nDiskIndex)
        {
            DiskIndex = nDiskIndex;
            // Name is the fixed text Disk plus the index, so index 2 gives Disk 2, while ShowName
            // uses the localized resource instead.
            Name  = string.Format("Disk {0}", DiskIndex);
            Model = string.Empty;
            Volume = string.Empty;

            FreeSpace = 0;
            Size = 0;
        }

        public Disk(string name)
        {
            Name = name;

            Model = string.Empty;
            Volume = string.Empty;


            FreeSpace = 0;
            Size = 0;
        }
        #endregion

        private void SelectedAllChildren()
        {
            // Marks only the logical disks as selected; the Partitions list is left unchanged.
            foreach(Partition p in arrayLogicalDisk)
            {
                p.IsSelected = true;
            }
        }

        public ObservableCollection<Partition> Partitions
        {
            get
            {
                return arrayPartition;
            }
        }

        public ObservableCollection<Partition> LogicalDisks
        {
            get
            {
                return arrayLogicalDisk;
            }
        }

        public string Model { get; internal set; }
        public int DiskIndex { get; private set; }

        /// <summary>
        /// include application resources, but need default values
        /// </summary>        
        public string ShowName
        {
            get
            {

                // Made of the resource text, a space and the index, so index 0 gives the
                // hard-drive text followed by 0; Name is not used.
                showName = Application.Current.Resources["strTextHardDrive"] as string; ;
                showName += " ";
                showName += DiskIndex.ToString();

                return showName ;
            }
        }
        public string Volume { 
            get;
            internal set;
        }

        /// <summary>
        /// Override to string
        /// </summary>
        public override string ToString()
        {
            // Builds Name, Volume and Model in parentheses, then the formatted free space and the
            // formatted total joined by the words free of.
            StringBuilder szText = new StringBuilder();

            szText.Append(Name);
            szText.Append(" ");
            szText.Append( Volume);
            szText.Append(" (");
            szText.Append(Model);
            szText.Append(") ");
            szText.Append(BOT.Utils.FormatByteCount(FreeSpace));
            szText.Append(" free of ");
            szText.Append(BOT.Utils.FormatByteCount(Size));
          
            return szText.ToString();
        }
    }
}
