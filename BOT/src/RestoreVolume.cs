/*
 * Lists the root names of local drives that match a requested device type, using DriveInfo. Fixed,
 * CD-ROM and removable drives map to the hard disk, optical and removable entries of
 * RESTORE_DEVICE_TYPE. DEVICE_NETWORK matches no branch, so asking for it yields an empty list.
 */
using System.Collections;
using System.IO;              // For Directory class
using BOTEngineWrapper;

namespace BOT
{
    /// <summary>
    /// Derives from Engine but adds only the device enum and the static drive query.
    /// </summary>
    public class RestoreVolume : Engine
    {
        //---------------------------------------------------------
        public enum RESTORE_DEVICE_TYPE
        {
            DEVICE_HARD_DISK                = 0,
            DEVICE_OPTICAL                  = 1,
            DEVICE_REMOVABLE                = 2,
            DEVICE_NETWORK                  = 3
        };

        //---------------------------------------------------------
        public RestoreVolume()
        {
        }
        //---------------------------------------------------------
        public static ArrayList GetDeviceVolume(RESTORE_DEVICE_TYPE devType)
        {
            // The list holds drive root names as strings, such as "C:\".
            System.Collections.ArrayList alVols = new System.Collections.ArrayList();

            DriveInfo[] drivers = DriveInfo.GetDrives();
            foreach (DriveInfo item in drivers)
            {
                // The type is tested again for each drive. Drives that are not ready are still
                // listed, since only DriveType is checked.
                if (devType == RESTORE_DEVICE_TYPE.DEVICE_HARD_DISK)
                {
                    if (item.DriveType == DriveType.Fixed)
                        alVols.Add(item.Name);
                }
                else if (devType == RESTORE_DEVICE_TYPE.DEVICE_OPTICAL)
                {
                    if (item.DriveType == DriveType.CDRom)
                        alVols.Add(item.Name);
                }
                else if (devType == RESTORE_DEVICE_TYPE.DEVICE_REMOVABLE)
                {
                    if (item.DriveType == DriveType.Removable)
                        alVols.Add(item.Name);
                }
            }

            // Returns an empty list, never null, when nothing matches.
            return alVols;
        }
    }
}
