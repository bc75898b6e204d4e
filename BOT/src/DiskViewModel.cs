/*
 * Tree node for one disk under an EntireComputerViewModel, with one PartitionViewModel child per
 * logical disk. IsChecked is three-state and kept in step with the DiskWrap selection flags. True
 * or false is pushed down to every child view model and partition. False or null turns a fully
 * checked parent into the mixed state.
 */
using System.Management;

namespace BOT
{
    /// <summary>
    /// A hard drive. Exposes properties relevant to the view
    /// by wrapping a DiskWrap.Disk object.
    /// </summary>
    class DiskViewModel : TreeViewItemViewModel
    {


        readonly DiskWrap.Disk _disk;

        public DiskViewModel(DiskWrap.Disk disk, EntireComputerViewModel parentComputer)
            : base(parentComputer, false)
        {
            _disk = disk;
            // Runs before LoadChildren, so when the state changes the child loop finds no children
            // yet. The partitions' own flags are still set from the disk's flag.
            this.IsChecked = disk.IsSelected;//all
            LoadChildren();
        }

        public string ShowName
        {
            get 
            {
                return _disk.ShowName;
            }
        }

        public string FormattedSize
        {
            get
            {
                return _disk.FormattedSize;
            }
        }

        override public bool? IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                if (value != _isChecked)
                {
                    _isChecked = value;

                    // The mixed state (null) is stored as not selected on the disk.
                    _disk.IsSelected = value == true;//true ,false ,or null

                    OnPropertyChanged("IsChecked");

                    // Only a definite value is pushed down. Null leaves the children as they are,
                    // apart from the empty-path case below.
                    if (value == true || value == false)
                    {
                        foreach (PartitionViewModel child in this.Children)
                        {
                            child.IsChecked = value;
                        }

                        foreach (DiskWrap.Partition logicalDisk in _disk.LogicalDisks)
                        {
                            logicalDisk.IsSelected = value.Value;//have been true or false
                        }
                    }

                    
                    if (value == false || null == value)
                    {
                        // Only a fully checked parent moves to null; an unchecked or already mixed
                        // parent is left as it is.
                        if (_parent.IsChecked == true)
                        {
                            _parent.IsChecked = null;//some selected,can not set true
                            _parent.OnPropertyChanged("IsChecked");
                        }
                    }

                    if (value == null)
                    {
                        if (_parent.IsChecked == true)
                        {
                            ((EntireComputerViewModel)_parent).IsChecked = null;
                            ((EntireComputerViewModel)_parent).OnPropertyChanged("IsChecked");
                        }
                    }

                    if (value == null)
                    {
                        // Pairs children with logical disks by index, which holds because
                        // LoadChildren adds one child per logical disk in the same order. When the
                        // disk becomes mixed, partitions with an empty DrivePath are forced
                        // unchecked.
                        for (int i = 0; i < _disk.LogicalDisks.Count; i++ )
                        {
                            DiskWrap.Partition logicalDisk = _disk.LogicalDisks[i];
                            TreeViewItemViewModel partition = this.Children[i];
                            if (logicalDisk.DrivePath.Length <= 0)
                            {
                                partition.IsChecked = false;//for remove partition state refer SouDisk partition.LogicalDisk.DrivePath = ""
                                partition.OnPropertyChanged("IsChecked");
                            }
                        }
                    }
                }
            }
        }

        protected override void LoadChildren()
        {
            foreach(DiskWrap.Partition logicalDisk in _disk.LogicalDisks)
            {
                this.Children.Add(new PartitionViewModel(logicalDisk,this));
            }
            // Disk nodes start expanded, so their partitions show at once.
            IsExpanded = true;
        }
    }

}
