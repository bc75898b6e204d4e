// Stand-in for the vendor interop library Valletra.WPF.Windows.Interop: the Windows structures,
// the HtmlHelp command and the shell interface that the program hands to Win32 or implements.
using System;
using System.Runtime.InteropServices;

namespace Valletra.WPF.Windows.Interop
{
    /// <summary>
    /// WIN32_FIND_DATA, filled by Win32.FindFirstFile and Win32.FindNextFile.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public class FindData
    {
        public int fileAttributes;
        public System.Runtime.InteropServices.ComTypes.FILETIME creationTime;
        public System.Runtime.InteropServices.ComTypes.FILETIME lastAccessTime;
        public System.Runtime.InteropServices.ComTypes.FILETIME lastWriteTime;
        public uint nFileSizeHigh;
        public uint nFileSizeLow;
        public int dwReserved0;
        public int dwReserved1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string fileName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
        public string alternateFileName;
    }

    /// <summary>
    /// The network resource given to Win32.WNetAddConnection2.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public class NETRESOURCE
    {
        public int dwScope;
        public int dwType;
        public int dwDisplayType;
        public int dwUsage;
        public string LocalName;
        public string RemoteName;
        public string Comment;
        public string Provider;
    }

    /// <summary>
    /// The volume form of the WM_DEVICECHANGE broadcast; dbcv_unitmask has one bit per drive
    /// letter.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DEV_BROADCAST_VOLUME
    {
        public int dbcv_size;
        public int dbcv_devicetype;
        public int dbcv_reserved;
        public int dbcv_unitmask;
        public short dbcv_flags;
    }

    public enum HtmlHelpCommand : uint
    {
        HH_DISPLAY_TOPIC = 0x0000
    }

    /// <summary>
    /// The shell asks the object registered in the running object table before it starts
    /// autoplay: S_OK allows it, S_FALSE cancels it.
    /// </summary>
    [ComImport]
    [Guid("DDEFE873-6997-4e68-BE26-39B633ADBE12")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IQueryCancelAutoPlay
    {
        [PreserveSig]
        int AllowAutoPlay([MarshalAs(UnmanagedType.LPWStr)] string pszPath, int dwContentType,
            [MarshalAs(UnmanagedType.LPWStr)] string pszLabel, int dwSerialNumber);
    }
}
