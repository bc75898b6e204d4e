/*
 * Static helpers for files and folders: writing a string as UTF-8, reading a whole file into a
 * string, existence checks, testing whether a folder accepts new files, and deciding whether a
 * path lies under the Windows or Program Files folder. The methods work independently, except that
 * IsPathASystemFolder uses CleanPath to drop a trailing backslash before it walks up the path.
 */
#region Using directives

using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace BOT
{
    /// <summary>
    /// FileOperate class provides the functions for file operation.
    /// </summary>
    class FileOperate
    {
        public static Boolean CreateFile(String strFile, String strBUf)
        {
            FileStream fs = new FileStream(strFile, FileMode.OpenOrCreate);
            byte[] buf = new System.Text.UTF8Encoding().GetBytes(strBUf);
            // Truncating after OpenOrCreate ensures no bytes from a longer previous file remain
            // after the new text. Exceptions from opening or writing propagate to the caller.
            fs.SetLength(0);
            fs.Write(buf, 0, buf.Length);
            fs.Flush();
            fs.Close();
            return true;
        }

        public static String GetFileStream(String filePath)
        {
            // Returns an empty string on failure, the same as for an empty file. A missing file
            // only writes a message to the console, while other errors show a dialog.
            String strBufRead = "";
            try
            {
                StreamReader reader = new StreamReader(filePath);
                strBufRead = reader.ReadToEnd();
                reader.Close();
            }
            catch (FileNotFoundException e)
            {
                Console.WriteLine(e.Message);
            }
            catch (Exception e)
            {
                CommonDialog.ShowOKCancelDlg("", e.Message, false, null);
            }
            return strBufRead;
        }

        public static Boolean IsFileExists(String strFilePath)
        {
            // True only for files; a directory path gives false, unlike IsPathExists.
            FileInfo fileInfo = new FileInfo(strFilePath);
            return fileInfo.Exists;
        }

        public static bool IsPathExists(String strFilePath)
        {
            bool bPathFound = false;
            if (File.Exists(strFilePath) || Directory.Exists(strFilePath))
            {
                bPathFound = true;
            }

            return bPathFound;
        }

        public static bool IsWritableDirectory(String path)
        {
            bool bWritableDir = false;
            String strFn = path;

            if (!path.EndsWith(@"\"))
            {
                path += @"\";
            }

            try
            {
                // Picks the first name ending in 0 to 4 that does not exist. If all five exist,
                // strFn keeps the last, existing name, and the check below leaves the result
                // false.
                for (int nTryCount = 0; nTryCount < 5; nTryCount++)
                {
                    strFn = String.Format(@"{0}{1}{2}", path, @"~tempsonic~bot~", nTryCount);
                    if (!File.Exists(strFn))
                    {
                        break;
                    }
                }

                // Any failure, such as access denied or a missing folder, is caught and leaves the
                // result false.
                if (!File.Exists(strFn))
                {
                    // The probe file is deleted as soon as its stream is closed.
                    using (File.Create(strFn, 10, FileOptions.DeleteOnClose))
                    {
                        bWritableDir = File.Exists(strFn);
                    }
                }
            }
            catch (Exception)
            {
                /**
                 * No need to print out any message
                 */
            }

            return bWritableDir;
        }

        public static void CleanPath(ref String path)
        {
            if (!path.EndsWith(@"\"))
            {
                return;
            }
            // Removes exactly one trailing backslash: C:\Data\ becomes C:\Data and C:\ becomes C:.
            path = path.Substring(0, path.Length - 1);
        }

        public static bool IsPathASystemFolder(String path)
        {
            if (String.IsNullOrEmpty(path))
            {
                return false;
            }

            CleanPath(ref path);
            String strWindowsDir = Valletra.WPF.Windows.Interop.Win32.GetWindowPath();
            String strAppsDir = Valletra.WPF.Windows.Interop.Win32.GetProgramFilesPath();

            // Compares the path and each of its ancestors, case-insensitively, with both folders.
            // For example, C:\Windows\System32 does not match, is cut to C:\Windows and matches if
            // that is the Windows folder; D:\Data is cut to D:, and with no backslash left the
            // result is false.
            while (true)
            {
                if (String.Compare(path, strWindowsDir, true) == 0
                    || String.Compare(path, strAppsDir, true) == 0)
                {
                    return true;
                }

                int nPos = path.LastIndexOf('\\');
                if (0 > nPos)
                {
                    return false;
                }
                else
                {
                    path = path.Substring(0, nPos);
                }
            }
        }
    }
}
