/*
 * Connects a ComboBox to LogicalVolumeManager: the manager's own collection instance becomes the
 * box's DataContext. Entries display ShowName, DrivePath is the selected value, and the first
 * entry is selected.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace BOT
{
    public class VolumesLoaderToUI
    {
        /// <summary>
        /// Also loads writable optical drives.
        /// </summary>
        public void BindVolumestoUI(ref ComboBox cmbDestination)
        {
            LoadAllVolumesImp(ref cmbDestination, true);
        }

        public void BindVolumestoUI(ref ComboBox cmbDestination, bool isNeedloadWriable)
        {
            LoadAllVolumesImp(ref cmbDestination, isNeedloadWriable);
        }

        ObservableCollection<DriveVoluemName> volumes;

        void LoadAllVolumesImp(ref ComboBox cmbDestination, bool isNeedloadWriable)
        {
            volumes = LogicalVolumeManager.TheOnly.LoadAllVolumes(isNeedloadWriable, false);
            SetBinding(ref volumes, ref cmbDestination);
        }

        void SetBinding(ref ObservableCollection<DriveVoluemName> volumes, ref ComboBox cmbDestination)
        {
            cmbDestination.DataContext = volumes;
            cmbDestination.DisplayMemberPath = "ShowName";
			cmbDestination.SelectedValuePath = "DrivePath";// for TFS 7050;
            cmbDestination.SelectedIndex = 0;

        }
        
        ObservableCollection<DriveVoluemName> volumesOptical;

        /// <summary>
        /// Binds only the writable optical subset, which the manager fetches from the engine only
        /// while that list is empty.
        /// </summary>
        public void LoadWOpticalVolumes(ref ComboBox cmbDestination)
        {
            volumesOptical = LogicalVolumeManager.TheOnly.LoadWOpticalVolumes();
            SetBinding(ref volumesOptical, ref cmbDestination);
            cmbDestination.SelectedIndex = 0;
        }
    }

}
