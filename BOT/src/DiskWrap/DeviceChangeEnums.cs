namespace DiskWrap
{
    /// <summary>
    /// dbch_devicetype of the WM_DEVICECHANGE broadcast header.
    /// </summary>
    public enum DBT_DEVTYP
    {
        DbtDevtypVolume = 0x0002
    }

    /// <summary>
    /// The wParam of WM_DEVICECHANGE.
    /// </summary>
    public enum WM_DEVICECHANGE
    {
        WmDevicechangeDeviceArrival = 0x8000,
        WmDevicechangeDeviceRemoveComplete = 0x8004
    }

    public enum DriveStateChange
    {
        UnStated,
        Added,
        Removing,
        Removed
    }
}
