// Stand-in for the vendor interop library Valletra.WPF.Windows.Interop (static class Win32): the
// Windows constants and functions the program calls, and the helpers, which do their work with the
// framework or the Windows API.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace Valletra.WPF.Windows.Interop
{
    public static class Win32
    {
        public const int S_OK = 0;
        public const int S_FALSE = 1;
        public const int WM_DEVICECHANGE = 0x0219;
        public const int DBT_DEVICEARRIVAL = 0x8000;
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        public const uint DRIVE_CDROM = 5;

        [Flags]
        public enum EXECUTION_STATE : uint
        {
            ES_DISPLAY_REQUIRED = 0x00000002,
            ES_CONTINUOUS = 0x80000000
        }

        [Flags]
        public enum SetErrorModes
        {
            SEM_FAILCRITICALERRORS = 0x0001,
            SEM_NOOPENFILEERRORBOX = 0x8000
        }

        public enum eRegWow64Options
        {
            KEY_WOW64_64KEY = 0x0100
        }

        [DllImport("ole32.dll")]
        public static extern int GetRunningObjectTable(int reserved, out IRunningObjectTable rot);

        [DllImport("ole32.dll")]
        public static extern int CreateClassMoniker([In] ref Guid clsid, out IMoniker moniker);

        [DllImport("kernel32.dll")]
        public static extern EXECUTION_STATE SetThreadExecutionState(EXECUTION_STATE state);

        [DllImport("kernel32.dll")]
        public static extern int SetErrorMode(SetErrorModes mode);

        [DllImport("kernel32.dll")]
        public static extern int SetErrorMode(int mode);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern uint RegisterWindowMessage(string name);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern int GetPrivateProfileInt(string section, string key, int def, string file);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern uint GetDriveType(string root);

        [DllImport("kernel32.dll")]
        public static extern int GetSystemDefaultLCID();

        [DllImport("hhctrl.ocx", CharSet = CharSet.Unicode, EntryPoint = "HtmlHelpW")]
        public static extern IntPtr HtmlHelp(IntPtr hwnd, string file, uint command, int data);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hwnd);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindFirstFile(string pattern, [Out] FindData data);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool FindNextFile(IntPtr handle, [Out] FindData data);

        [DllImport("kernel32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool FindClose(IntPtr handle);

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        public static extern uint WNetAddConnection2(NETRESOURCE res, string password, string user, uint flags);

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        public static extern uint WNetCancelConnection2(string name, int flags, [MarshalAs(UnmanagedType.Bool)] bool force);

        public static string GetDesktopDirectory()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
        }

        public static string GetProgramFilesPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
        }

        public static string GetWindowPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Windows);
        }

        /// <summary>
        /// A drive has busy system files when it holds the running Windows, or a paging,
        /// hibernation or swap file that Windows keeps open.
        /// </summary>
        public static bool DoesDriveHaveBusySystemFiles(ushort driveLetter)
        {
            if (driveLetter == 0)
                return false;
            string root = ((char)driveLetter).ToString() + @":\";
            if (string.Compare(Path.GetPathRoot(GetWindowPath()), root, true) == 0)
                return true;
            foreach (string name in new string[] { "pagefile.sys", "hiberfil.sys", "swapfile.sys" })
            {
                string file = root + name;
                if (!File.Exists(file))
                    continue;
                try
                {
                    using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                    }
                }
                catch (IOException)
                {
                    return true;
                }
                catch (UnauthorizedAccessException)
                {
                    return true;
                }
            }
            return false;
        }

        public static RegistryKey OpenSubKey(RegistryKey root, string subKey, bool writable, eRegWow64Options options)
        {
            SafeRegistryHandle handle;
            int access = (writable ? KEY_READ | KEY_WRITE : KEY_READ) | (int)options;
            if (RegOpenKeyEx(root.Handle, subKey, 0, access, out handle) != 0)
                return null;
            return RegistryKey.FromHandle(handle, options == eRegWow64Options.KEY_WOW64_64KEY ? RegistryView.Registry64 : RegistryView.Default);
        }

        /// <summary>
        /// Shows the folder browser; returns the chosen path, or "" when cancelled. name gets the
        /// display name of the folder.
        /// </summary>
        public static string SelectFolder(string title, out string name, Window owner, bool showNewFolderButton)
        {
            return BrowseForFolder(title, out name, owner, IntPtr.Zero,
                BIF_RETURNONLYFSDIRS | BIF_NEWDIALOGSTYLE | (showNewFolderButton ? 0 : BIF_NONEWFOLDERBUTTON));
        }

        /// <summary>
        /// Shows the folder browser rooted at the network; returns the chosen UNC path, or "" when
        /// cancelled. path gets the display name of the folder.
        /// </summary>
        public static string SelectNetWorkFolder(string title, out string path, Window owner)
        {
            IntPtr pidlRoot;
            if (SHGetSpecialFolderLocation(IntPtr.Zero, CSIDL_NETWORK, out pidlRoot) != S_OK)
                pidlRoot = IntPtr.Zero;
            try
            {
                return BrowseForFolder(title, out path, owner, pidlRoot, BIF_RETURNONLYFSDIRS | BIF_NEWDIALOGSTYLE | BIF_NONEWFOLDERBUTTON);
            }
            finally
            {
                if (pidlRoot != IntPtr.Zero)
                    Marshal.FreeCoTaskMem(pidlRoot);
            }
        }

        private static string BrowseForFolder(string title, out string name, Window owner, IntPtr pidlRoot, uint flags)
        {
            name = "";
            BROWSEINFO bi = new BROWSEINFO();
            bi.hwndOwner = owner == null ? IntPtr.Zero : new WindowInteropHelper(owner).Handle;
            bi.pidlRoot = pidlRoot;
            bi.pszDisplayName = Marshal.AllocHGlobal(MAX_PATH * 2);
            bi.lpszTitle = title;
            bi.ulFlags = flags;
            try
            {
                IntPtr pidl = SHBrowseForFolder(ref bi);
                if (pidl == IntPtr.Zero)
                    return "";
                StringBuilder sb = new StringBuilder(MAX_PATH);
                bool ok = SHGetPathFromIDList(pidl, sb);
                Marshal.FreeCoTaskMem(pidl);
                if (!ok)
                    return "";
                name = Marshal.PtrToStringUni(bi.pszDisplayName);
                return sb.ToString();
            }
            finally
            {
                Marshal.FreeHGlobal(bi.pszDisplayName);
            }
        }

        private const int KEY_READ = 0x20019;
        private const int KEY_WRITE = 0x20006;
        private const int MAX_PATH = 260;
        private const int CSIDL_NETWORK = 0x0012;
        private const uint BIF_RETURNONLYFSDIRS = 0x0001;
        private const uint BIF_NEWDIALOGSTYLE = 0x0040;
        private const uint BIF_NONEWFOLDERBUTTON = 0x0200;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct BROWSEINFO
        {
            public IntPtr hwndOwner;
            public IntPtr pidlRoot;
            public IntPtr pszDisplayName;
            public string lpszTitle;
            public uint ulFlags;
            public IntPtr lpfn;
            public IntPtr lParam;
            public int iImage;
        }

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, EntryPoint = "RegOpenKeyExW")]
        private static extern int RegOpenKeyEx(SafeRegistryHandle hKey, string subKey, int options, int samDesired, out SafeRegistryHandle result);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "SHBrowseForFolderW")]
        private static extern IntPtr SHBrowseForFolder(ref BROWSEINFO bi);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "SHGetPathFromIDListW")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SHGetPathFromIDList(IntPtr pidl, StringBuilder path);

        [DllImport("shell32.dll")]
        private static extern int SHGetSpecialFolderLocation(IntPtr hwnd, int csidl, out IntPtr pidl);
    }
}
