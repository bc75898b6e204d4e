/*
 * Wraps one Partition as a checkable, selectable tree item under a DiskViewModel. The check state
 * is stored here and mirrored into the partition's IsSelected. Unchecking a partition whose parent
 * is fully checked moves that parent, and a fully checked grandparent, to the indeterminate state.
 * Partitions with no drive path are disabled, which blocks selection.
 */
using DiskWrap;
using System.Windows;



namespace BOT
{
    class PartitionViewModel : TreeViewItemViewModel
    {
        private readonly Partition _partition;

        private bool _isEnabled = true;

        public PartitionViewModel(Partition partition, DiskViewModel parentDisk)
            : base(parentDisk, false)
        {

            _partition = partition;
            // The initial check is taken from the model; the IsChecked setter has no IsEnabled
            // guard, so a disabled partition can still show as checked.
            IsChecked = _partition.IsSelected;

            DisableHidePartition();
        }

        private void DisableHidePartition()
        {
            if (_partition.DrivePath.Length == 0)
            {
                IsEnabled = false;
            }

        }

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                if (value != _isEnabled)
                {
                    _isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }


        public override bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // While disabled, every assignment is ignored; selecting also checks the item, but
                // deselecting leaves the check as it is.
                if (IsEnabled)
                {
                    if (value != _isSelected)
                    {
                        _isSelected = value;
                        if (true == value)
                        {
                            IsChecked = value;
                            OnPropertyChanged("IsChecked");
                        }
                        OnPropertyChanged("IsSelected");
                    }
                }
            }
        }
        

        public string ShowName
        {
            get
            {
                return _partition.ShowName;
            }
        }

        public string FormattedSize
        {
            get
            {
                return _partition.FormattedSize;
            }
        }

        public override bool? IsChecked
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
                    // Null, the indeterminate state, counts as not selected in the model.
                    _partition.IsSelected = (value == true);
                    OnPropertyChanged("IsChecked");

                    // keep the parent's checkbox state correct
                    if (value != true)
                    {
                        // Only a fully checked parent is changed. With the parent checked and this
                        // child unchecked, the parent becomes null; a parent already null or false
                        // stays as it is. The parent must be a DiskViewModel, since the cast
                        // result is used without a check.
                        if (true == _parent.IsChecked)
                        {
                            _parent.IsChecked = default(bool?);
                            // pass events to parent
                            _parent.OnPropertyChanged("IsChecked");
                            DiskViewModel parentDisk = _parent as DiskViewModel;
                            parentDisk.IsChecked = default(bool?);
                            parentDisk.OnPropertyChanged("IsChecked");

                            if (true == parentDisk._parent.IsChecked)
                            {
                                parentDisk._parent.IsChecked = default(bool?);
                                parentDisk._parent.OnPropertyChanged("IsChecked");
                            }
                        }
                    }
                }
            }
        }

    }
}
