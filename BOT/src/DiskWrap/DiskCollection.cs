/*
 * Keeps an observable list of Disk objects and adds name-based lookup and removal. Both search the
 * items for the first Disk whose Name equals the given string.
 */
using System.Management;
using System.Collections.Generic;
using System.Linq;
namespace DiskWrap
{
    public class DiskCollection:System.Collections.ObjectModel.ObservableCollection<Disk>
    {
        public bool Contains(string name)
        {
            var result = this.AsQueryable().Where(d => d.Name == name).FirstOrDefault();
            return (result == null ? false : true);
        }

        public bool Remove(string name)
        {
            Disk theDisk = this.AsQueryable().Where(d => d.Name == name).Select(d => d).FirstOrDefault();
            // Drops only the first match and returns false when no Disk has that name.
            return theDisk == null ? false : this.Remove(theDisk);
        }
    }
}
