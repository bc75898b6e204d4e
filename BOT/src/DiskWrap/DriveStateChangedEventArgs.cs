/*
 * Event data that pairs a drive state change with the Disk it concerns, both fixed when the event
 * is created.
 */
using System;

namespace DiskWrap
{
    public class DriveStateChangedEventArgs : EventArgs
    {
        public DriveStateChangedEventArgs(DriveStateChange state, Disk disk)
        {
            State = state;
            Disk = disk;
        }

        public Disk Disk { get; private set; }
        public DriveStateChange State { get; private set; }
    }
}
