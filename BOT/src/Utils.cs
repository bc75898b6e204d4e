/*
 * Static helpers for the WPF front end. They show message boxes from application resource strings
 * and log through Trace. They hold a named mutex for single-instance startup and format sizes,
 * timestamps, paths and drive descriptions. They also keep flags and project IDs under one
 * per-user registry key. Registry getters open the REG_URL key under HKEY_CURRENT_USER, fall back
 * to a default when the key or value is absent, and close the key before returning; setters create
 * the key on demand. Launch helpers start sibling executables and report failures through
 * CommonDialog, and the optical drive helpers depend on FormatOpticalDriveDescription producing
 * identical text for listing and for reverse lookup.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows;
using Microsoft.Win32;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Security.Cryptography;
using Valletra.WPF.Windows.Interop;
using System.Management;
using System.Threading;
using System.Windows.Threading;
using System.Security.AccessControl;
using System.Security.Permissions;

namespace BOT
{
    /// <summary>
    /// General purpose static utility functions.
    /// </summary>
    class Utils
    {
        /// <summary>
        /// Show Message.
        /// </summary>
        public static void ShowOkMessage(string strID, System.Windows.Window parentWnd)
        {
            // The text is looked up by resource key; a missing key or a non-string resource yields
            // null, which is passed on as the message.
            string strMsg = Application.Current.Resources[strID] as string;
            CommonDialog.ShowOKCancelDlg("", strMsg, false,parentWnd);
        }
        /// <summary>
        /// Same lookup as the overload above but with no owner window.
        /// </summary>
        public static void ShowOkMessage(string strID)
        {
            string strMsg = Application.Current.Resources[strID] as string;
            CommonDialog.ShowOKCancelDlg("", strMsg, false, null);
        }
        /// <summary>
        /// bIcon is handed through unchanged; what it does is decided by CommonDialog.
        /// </summary>
        public static void ShowOkMessage(string strID, bool bIcon)
        {
            string strMsg = Application.Current.Resources[strID] as string;
            CommonDialog.ShowOKCancelDlg("", strMsg, false, null, bIcon);
        }
       
        /// <summary>
        /// The resource text acts as a composite format string, so it should hold {0}; a resource
        /// "Saved {0}" with arg0 "a.txt" shows "Saved a.txt". A missing resource makes
        /// string.Format throw ArgumentNullException.
        /// </summary>
        public static void ShowOkMessage(string strID, object arg0)
        {
            string strMsg = Application.Current.Resources[strID] as string;
            string strMsgShow = string.Format(strMsg, arg0);
            CommonDialog.ShowOKCancelDlg("", strMsgShow, false, null);
        }
        /// <summary>
        /// Shows the given text as is, with no resource lookup.
        /// </summary>
        public static void ShowMessage(string strMessage)
        {
            CommonDialog.ShowOKCancelDlg("", strMessage, false, null);
        }
       
        /// <summary>
        /// Error handling function.  Prints to log file and logs it.
        /// </summary>
        /// <param name="e">Exception.</param>
        public static void Error(Exception e)
        {
            // Only the exception message reaches the trace listeners; the stack trace and inner
            // exceptions are not written.
            System.Diagnostics.Trace.WriteLine(e.Message);
        }
        /// <summary>
        /// Error and Info both write plain text to Trace with no level prefix, so their output
        /// cannot be told apart.
        /// </summary>
        public static void Error(string strMessage)
        {
            System.Diagnostics.Trace.WriteLine(strMessage);
        }
        public static void Info(string strMessage)
        {
            System.Diagnostics.Trace.WriteLine(strMessage);
        }
        
        //
        // Property.
        /// <summary>
        /// Gets main app object.
        /// </summary>
        private App MainApp
        {
            // Null when the running application object is not an App.
            get { return Application.Current as App; }
        }
        //
        // Mutex manager
        private const string REG_URL = @"software\Valletra\BackOnTrack";
        /// <summary>
        /// These value names live under the REG_URL key, which every registry helper below opens
        /// relative to HKEY_CURRENT_USER.
        /// </summary>
        const string REG_OneClickEntireComputerProjectID = "OneClickEntireComputerProjectID";
        const string REG_OneClickFilesProjectID = "OneClickFilesProjectID";
        /// <summary>
        /// Kept in a static so the handle, and the ownership taken at creation, stay held until
        /// ReleaseRunningMutex closes it.
        /// </summary>
        public static Mutex           RunningMutex;
        static public bool RegisterRunningMutex( string strMutexName )
        {
            bool bCreated = false;
            // Initial ownership is requested; bCreated comes back false when a mutex of that name
            // already exists, so a false result means another instance got there first. The field
            // is assigned in both cases.
            RunningMutex = new Mutex( true, strMutexName, out bCreated );
            return bCreated;
        }
        static public void ReleaseRunningMutex()
        {
            // After the first call the field is null, so repeated calls do nothing.
            if ( RunningMutex != null )
            {
                RunningMutex.Close();
                RunningMutex = null;
            }
        }

        // IPC
        static public void SetAlreadyRunningWindowForeground()
        {
            // Matches processes by the current executable's process name, skips the current
            // process by Id and brings forward only the first other match; an instance with no
            // main window has a zero handle.
            System.Diagnostics.Process[] procs = System.Diagnostics.Process.GetProcessesByName( System.Diagnostics.Process.GetCurrentProcess().ProcessName );
            foreach (System.Diagnostics.Process  proc in procs)
            {
                if (proc.Id !=System.Diagnostics.Process.GetCurrentProcess().Id)
                {
                    Win32.SetForegroundWindow(proc.MainWindowHandle);
                    break;
                }
                
            }

        }

        /// <summary>
        /// Derives a unit label from the thousands groups of the "N" format: the number of group
        /// separators picks the unit and the first two digits of the second group become the
        /// fraction. For example "1234567" formats as "1,234,567.00", giving groups "1", "234",
        /// "567.00", upper bound 2, and "1.23" plus the strMB text. With no separator the decimals
        /// stay, as in "512.00 byte"; five or more groups return "0". Non-numeric input throws
        /// FormatException.
        /// </summary>
        private static string GetSizeUseUnit(string size)
        {
            Double sizeValue = Convert.ToDouble(size);
            string newValue = sizeValue.ToString("N");
            string[] groups;            
            string retValue = "0";

            groups = newValue.Split(new char[] { ',' });
            
            switch (groups.GetUpperBound(0))
            {
                case 0://B
                    retValue = groups[0] + " byte";
                    break;
                case 1://KB
                    {
                        string strUnit = Application.Current.Resources["strKB"] as string;
                        retValue = groups[0] + "." + groups[1].Substring(0, 2) + " " + strUnit;
                    }
                    break;
                case 2://MB
                    {
                        string strUnit = Application.Current.Resources["strMB"] as string;
                        retValue = groups[0] + "." + groups[1].Substring(0, 2) + " " + strUnit;
                    }
                    break;
                case 3://GB
                    {
                        string strUnit = Application.Current.Resources["strGB"] as string;
                        retValue = groups[0] + "." + groups[1].Substring(0, 2) + " " + strUnit;
                    }
                    break;
                case 4://TB
                    {
                        string strUnit = Application.Current.Resources["strTB"] as string;
                        retValue = groups[0] + "." + groups[1].Substring(0, 2) + " " + strUnit;
                    }
                    break;
                default:
                    break;
            }

            return retValue;
        }

        public static void GetHardDisk(ref ArrayList arrayDisks)
        {
            try
            {
                // Adds the integers 0, 1, 2 and so on, one per Win32_DiskDrive instance WMI
                // returns, after whatever the list already holds; no disk details are stored.
                SelectQuery queryDisk = new SelectQuery("select * from Win32_DiskDrive");

                ManagementObjectSearcher searcherDisk = new ManagementObjectSearcher(queryDisk);
                int count = 0;
                foreach (ManagementObject disk in searcherDisk.Get())
                {
                    // Any failure during the query is swallowed, leaving the entries added so far.
                    arrayDisks.Add(count);
                    count++;
                }                              
            }
            catch (Exception ex)
            {
            }          
        }

        private string GetSystemType()
         {           
            try
            {                
                // Joins ProductName and CSDVersion from the Windows NT CurrentVersion key; any
                // exception, including calling ToString on a missing value, returns the fallback
                // text instead.
                RegistryKey regversion = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion");
                string osversion = regversion.GetValue("ProductName").ToString()+" "+regversion.GetValue("CSDVersion").ToString();
                return "system："+osversion;
            }
            catch
            { return "unknow"; }
        }

        /// <summary>   
        /// Schedule method
        /// </summary> 
        /// 
        public static string GetScheduleTypeStringFromId(BOTEngineWrapper.ProjectScheduleType_Interop scheduleTypeId)
        {
            // Ids not covered by the switch return ""; a missing resource key returns null through
            // TryFindResource.
            string strScheduleType = "";
            switch (scheduleTypeId)
            {
                case BOTEngineWrapper.ProjectScheduleType_Interop.ProjectScheduleType_NotYetSet_Interop:
                    strScheduleType = (string)Application.Current.TryFindResource("strSchedule_NotYetSet"); ;
                    break;
                case BOTEngineWrapper.ProjectScheduleType_Interop.ProjectScheduleType_Once_Interop:
                    strScheduleType = (string)Application.Current.TryFindResource("strSchedule_RunOnce");
                    break;
                case BOTEngineWrapper.ProjectScheduleType_Interop.ProjectScheduleType_Daily_Interop:
                    strScheduleType = (string)Application.Current.TryFindResource("strSchedule_Daily");
                    break;
                case BOTEngineWrapper.ProjectScheduleType_Interop.ProjectScheduleType_Weekly_Interop:
                    strScheduleType = (string)Application.Current.TryFindResource("strSchedule_Weekly");
                    break;
                case BOTEngineWrapper.ProjectScheduleType_Interop.ProjectScheduleType_Monthly_Interop:
                    strScheduleType = (string)Application.Current.TryFindResource("strSchedule_Monthly");
                    break;
                case BOTEngineWrapper.ProjectScheduleType_Interop.ProjectScheduleType_Advanced_Interop:
                    strScheduleType = (string)Application.Current.TryFindResource("strSchedule_Advanced");
                    break;                
            }

            return strScheduleType;
        }

        public static BOTEngineWrapper.ProjectScheduleType_Interop GetScheduleTypeIdFromString(string scheduleTypeString)
        {            
            // Compares the text against each localized schedule resource using ordinal,
            // case-sensitive equality and falls back to NotYetSet when nothing matches, for
            // example for an empty string.
            BOTEngineWrapper.ProjectScheduleType_Interop retValue = BOTEngineWrapper.ProjectScheduleType_Interop.ProjectScheduleType_NotYetSet_Interop;
            if ((string)Application.Current.TryFindResource("strSchedule_NotYetSet") == scheduleTypeString)
            {
                retValue = BOTEngineWrapper.ProjectScheduleType_Interop.ProjectScheduleType_NotYetSet_Interop;
            }

            // The chain is checked in order, so the first resource whose text matches decides the
            // result.
            if ((string)Application.Current.TryFindResource("strSchedule_RunOnce") == scheduleTypeString)
            {
                retValue = BOTEngineWrapper.ProjectScheduleType_Interop.ProjectScheduleType_Once_Interop;
            }
            else if ((string)Application.Current.TryFindResource("strSchedule_Daily") == scheduleTypeString)
            {
                retValue = BOTEngineWrapper.ProjectScheduleType_Interop.ProjectScheduleType_Daily_Interop;
            }
            else if ((string)Application.Current.TryFindResource("strSchedule_Weekly") == scheduleTypeString)
            {
                retValue = BOTEngineWrapper.ProjectScheduleType_Interop.ProjectScheduleType_Weekly_Interop;
            }
            else if ((string)Application.Current.TryFindResource("strSchedule_Monthly") == scheduleTypeString)
            {
                retValue = BOTEngineWrapper.ProjectScheduleType_Interop.ProjectScheduleType_Monthly_Interop;
            }
            else if ((string)Application.Current.TryFindResource("strSchedule_Advanced") == scheduleTypeString)
            {
                retValue = BOTEngineWrapper.ProjectScheduleType_Interop.ProjectScheduleType_Advanced_Interop;
            }

            return retValue;
        }

        public static string GetBackupTypeStringFromId(BOTEngineWrapper.ProjectIncrementalType_Interop backupTypeId)
        {
            // Only full and incremental values have texts; any other value returns "".
            string strBackupType = "";
            switch (backupTypeId)
            {
                case BOTEngineWrapper.ProjectIncrementalType_Interop.ProjectIncrementalType_FULL_Interop:
                    strBackupType = (string)Application.Current.TryFindResource("strFullBak");
                    break;
                case BOTEngineWrapper.ProjectIncrementalType_Interop.ProjectIncrementalType_INCREMENTAL_Interop:
                    strBackupType = (string)Application.Current.TryFindResource("strIncrementalBak");
                    break;                
            }
            return strBackupType;
        }


        #region Create BNotify
        /// <summary>
        /// create bNotify for current project only
        /// </summary>
        /// <param name="prjId">the project the notifier is started for</param>
        public static void CreateNotifyProcForPoject(uint prjId)
        {            
            // The id is sent as "/project <id>", so id 7 gives "/project 7".
            string strExecParams = String.Format("/project {0}", prjId);
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo("BNotify.exe");
                psi.WindowStyle = ProcessWindowStyle.Normal;
                psi.Arguments = strExecParams;                
                // With UseShellExecute false the executable is started directly rather than
                // through the shell; a start failure is shown with the strErrNoNotifyEXE title and
                // the exception message.
                psi.UseShellExecute = false;
                
                psi.WindowStyle = ProcessWindowStyle.Normal;
                System.Diagnostics.Process.Start(psi);

            }
            catch (Exception e)
            {

                CommonDialog.ShowOKCancelDlg(Application.Current.Resources["strErrNoNotifyEXE"] as string, e.Message, false, null);
            }
        }

        public static void CreateNotifyEXE(bool bBackup, string strFile)
        {
            // Builds the command line in order: mode switch, optional " /test ", then the quoted
            // file. Backup mode without test and file C:\x.bak gives /backup  "C:\x.bak" followed
            // by a space.
            string strExecParams = null;
            if (bBackup)
            {
                strExecParams = "/backup ";
            }
            else
            {
                strExecParams = "/restore ";
            }

            if (App.sTestMode)
            {
                strExecParams += " /test ";
            }

            // A null file replaces everything built so far with "/run", so the mode and test
            // switches are not sent in that case.
            if (strFile == null)
            {
                strExecParams = "/run";
            }
            else
            {
                strExecParams += " \"";
                // Embedded double quotes are removed so the file name cannot close the quoted
                // argument early.
                strExecParams += strFile.Replace("\"", "");
                strExecParams += "\" ";
            }

            try
            {
                ProcessStartInfo psi = new ProcessStartInfo("BNotify.exe");
                // Unlike the per-project launch, this one starts the notifier minimized.
                psi.WindowStyle = ProcessWindowStyle.Minimized;
                psi.Arguments = strExecParams;
                psi.UseShellExecute = false;
                psi.WindowStyle = ProcessWindowStyle.Minimized;
                System.Diagnostics.Process.Start(psi);

            }
            catch (Exception e)
            {
                
                CommonDialog.ShowOKCancelDlg(Application.Current.Resources["strErrNoNotifyEXE"] as string, e.Message, false, null);
            }
        }
        #endregion

        /// <summary>   
        /// format a file time as a UTC time stamp string
        /// </summary> 
        /// <param name="tm">file time</param>
        /// <returns>string with the timestamp</returns>
        public static string GetTimeStamp(long tm)
        {
            string strTimeStamp = "";
            // FromFileTimeUtc throws ArgumentOutOfRangeException for negative values or ones
            // beyond DateTime's range.
            DateTime date = DateTime.FromFileTimeUtc(tm);

            // Produces "yyyy-MM-dd HH:mm:ss" in UTC with 24-hour, zero-padded fields, independent
            // of culture; hour 5, minute 3, second 9 give "05:03:09".
            strTimeStamp = date.Year.ToString("0000") + "-" + date.Month.ToString("00") + "-" + date.Day.ToString("00") + " " + date.Hour.ToString("00") + ":" + date.Minute.ToString("00") + ":" + date.Second.ToString("00");

            return strTimeStamp;
        }

        public static string GetTimeStampWithoutTimeSpace(long tm)
        {
            string strTimeStamp = "";
            DateTime date = DateTime.FromFileTimeUtc(tm);

            // Same fields as GetTimeStamp but the time digits are run together, so 05:03:09
            // becomes "050309", still with a space after the date.
            strTimeStamp = date.Year.ToString("0000") + "-" + date.Month.ToString("00") + "-" + date.Day.ToString("00") + " " + date.Hour.ToString("00") + date.Minute.ToString("00") + date.Second.ToString("00");
            return strTimeStamp;
        }

        public static string GetLocalTimeStamp(long tm)
        {
            
            // Unlike the two UTC helpers this converts to local time and uses the culture's short
            // date and short time pattern, so the text varies by machine settings.
            DateTime date = DateTime.FromFileTime(tm);
            return date.ToString("g");

        }

        static public ArrayList GetCategoryPaths()
        {
            ArrayList CategoryPaths = new ArrayList();
            string strMyDoc = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string strTwoPars = strMyDoc;

            //get C:\Documents and Settings\administrator from c\Documents and Settings\administrator\xxx
            int iFirst = strMyDoc.IndexOf('\\');
            iFirst = strMyDoc.IndexOf('\\', 1+iFirst);

            // Keeps the Documents path up to, but not including, its second backslash, so
            // C:\Users\someone\Documents gives C:\Users. With fewer than two backslashes the
            // search returns -1, the guard fails and the whole path is kept.
            if (iFirst >0 && iFirst < strMyDoc.Length)
            {
                strTwoPars = strMyDoc.Substring(0, iFirst);
            }
            // The list always holds exactly one entry.
            CategoryPaths.Add(strTwoPars);
            return CategoryPaths;
        }

        static public string GetDefaultDestination()
        {
            // Returned when the key is absent or the value is missing.
            string strDefaultDestionation = "D:\\";
            RegistryKey topKey = Registry.CurrentUser;
            RegistryKey regKey = topKey.OpenSubKey(REG_URL);

            if (regKey == null)
            {
                topKey.Close();
                return strDefaultDestionation;
            }

            // GetValue returns the supplied default when the value name does not exist, so only a
            // missing key needs the early return above.
            object objValue = regKey.GetValue("DefaultOneClickDestination",strDefaultDestionation);
            strDefaultDestionation = objValue.ToString();
            regKey.Close();
            topKey.Close();
            return strDefaultDestionation;
        }

        static public void SetDefaultDestination(string strDefaultDest)
        {
            RegistryKey topKey = Registry.CurrentUser;
            // CreateSubKey opens the key when it exists and creates it otherwise, so setters also
            // work on a first run.
            RegistryKey regKey = topKey.CreateSubKey(REG_URL);
            regKey.SetValue("DefaultOneClickDestination", strDefaultDest, RegistryValueKind.String);
            regKey.Close();
            topKey.Close();
        }

        static public bool GetAlreadyCreateBootDisk()
        {
            long lAlreadyCreated = 0;
            RegistryKey topKey = Registry.CurrentUser;
            RegistryKey regKey = topKey.OpenSubKey(REG_URL);

            if (regKey == null)
            {
                topKey.Close();
                return false;
            }

            // A missing value reads as 0; any stored non-zero number counts as a boot disk already
            // made. Convert.ToInt32 accepts both DWORD and numeric string values.
            object objValue = regKey.GetValue("AlreadyCreateBootDisk", 0);
            lAlreadyCreated = Convert.ToInt32(objValue);
            regKey.Close();
            topKey.Close();
            if (lAlreadyCreated != 0)
            {
                return true;
            }
            return false;
        }

        static public void SetAlreadyCreateBootDisk()
        {
            RegistryKey topKey = Registry.CurrentUser;
            RegistryKey regKey = topKey.CreateSubKey(REG_URL);
            // Written as DWORD 1, which GetAlreadyCreateBootDisk reads as true.
            regKey.SetValue("AlreadyCreateBootDisk", 1, RegistryValueKind.DWord);
            regKey.Close();
            topKey.Close();
        }

        public static string FormatByteCount(ulong bytes)
        {
            // Below 1024 the bare count is returned with no unit, so 512 gives "512".
            if (bytes < 1024)//<1024    bytes
            {
                return (string.Format("{0}", bytes));
            }
            string strFormat;
            if (bytes < (1024 * 1024))// < 1024*1024  k
            {
                // Integer division drops the remainder before formatting, so 5000 bytes becomes 4
                // and "4.00" plus the strKB text; "N" always adds two decimals here.
                bytes /= 1024;
                strFormat = Application.Current.Resources["strKB"] as string;
                strFormat = "{0} " + strFormat;
                return (string.Format(strFormat, bytes.ToString("N")));
            }
            
            if (bytes < (1024 * 1024 * 1024))// < 1024*1024*1024  M
            {
                // Megabytes keep one decimal, so 1,572,864 bytes gives "1.5".
                double dbMB = bytes / (1024.0 * 1024.0);
                strFormat = Application.Current.Resources["strMB"] as string;
                strFormat = "{0} " + strFormat;
                return (string.Format(strFormat, dbMB.ToString("N1")));
            }

            double dbGB = bytes / (1024.0 * 1024.0 * 1024.0);
            strFormat = Application.Current.Resources["strGB"] as string;
            strFormat = "{0} " + strFormat;
            // Gigabytes show two decimals below 10 and one decimal from 10 up, so 5,368,709,120
            // bytes gives "5.00" and 16,106,127,360 gives "15.0"; group separators follow the
            // current culture.
            return string.Format(strFormat, dbGB.ToString(dbGB < 10 ? "N2" : "N1"));
        }

        public static int IndexOfLowestPathComponent(string path)
        {
            const int OFF = 1;
            // Returns the index where the last path component starts: one past the last backslash,
            // else 2 when a drive colon sits at index 1, else 0. C:\a\b gives 5, C:file gives 2
            // and file gives 0. The result is never negative and equals path.Length when the path
            // ends in a backslash.
            int index = path.LastIndexOf('\\');
            if (0 <= index)
            {
                return index + OFF;
            }
            index = path.IndexOf(':');
            if (1 != index)
            {
                index = -1;
            }
            return index + OFF;
        }

        public static string GetLowestPathComponent(string path)
        {
            // Null comes back as null.
            if (null == path)
            {
                return path;
            }

            int far = IndexOfLowestPathComponent(path);

            // A path with nothing after its last separator is returned whole, so C:\a\ stays
            // C:\a\, while C:\a\b gives b.
            if (0 > far || path.Length <= far)
            {
                return path;
            }

            return path.Substring(far);
        }

        public static string GetParentPath(string path)
        {
            if (null == path)
            {
                return path;
            }

            int far = IndexOfLowestPathComponent(path);

            // With no last component, as in C:\a\, the path is returned unchanged rather than
            // trimmed.
            if (0 > far || path.Length <= far)
            {
                return path;
            }

            // Drops the separator before the last component, so C:\a\b gives C:\a and C:\b gives
            // C: rather than C:\; a bare name such as file gives "", and C:file gives C:.
            if ((0 < far) && ('\\' == path[far - 1]))
            {
                far--;
            }

            return path.Substring(0, far);
        }

        public static void TerminateMe()
        {
            // Kill ends the process at once; no finally blocks or application exit handlers run.
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        public static void RemoveDefaultProjectIDFromRegistry()
        {
            RegistryKey topKey = Registry.CurrentUser;
            // Opened writable because values are deleted; the false arguments make a missing value
            // not an error.
            RegistryKey regKey = topKey.OpenSubKey(REG_URL, true);
            regKey.DeleteValue(REG_OneClickEntireComputerProjectID, false);
            regKey.DeleteValue(REG_OneClickFilesProjectID, false);
            regKey.Close();
            topKey.Close();
        }

        public static void SetOneClickEntireComputerProjectID(uint projectID)
        {
            RegistryKey topKey = Registry.CurrentUser;
            RegistryKey regKey = topKey.CreateSubKey(REG_URL);
            regKey.SetValue(REG_OneClickEntireComputerProjectID, projectID, RegistryValueKind.DWord);
            regKey.Close();
            topKey.Close();
        }

        public static uint GetOneClickEntireComputerProjectID()
        {
            RegistryKey topKey = Registry.CurrentUser;
            RegistryKey regKey = topKey.OpenSubKey(REG_URL);

            // default value for EntireComputerProjectID is '1'
            uint projectId = 1;
            if (regKey == null)
            {
                topKey.Close();
                return projectId;
            }


            // When the value is absent the default 1 goes through the same parse; DWORD values
            // come back as int and are parsed from their text.
            object objValue = regKey.GetValue(REG_OneClickEntireComputerProjectID, projectId);
            projectId = UInt32.Parse(objValue.ToString());
            regKey.Close();
            topKey.Close();
            return projectId;
        }

        public static void SetOneClickFilesProjectID(uint projectID)
        {
            RegistryKey topKey = Registry.CurrentUser;
            RegistryKey regKey = topKey.CreateSubKey(REG_URL);
            regKey.SetValue(REG_OneClickFilesProjectID, projectID, RegistryValueKind.DWord);
            regKey.Close();
            topKey.Close();
        }

        public static uint GetOneClickFilesProjectID()
        {
            RegistryKey topKey = Registry.CurrentUser;
            RegistryKey regKey = topKey.OpenSubKey(REG_URL);

            // default value for FilesProjectID is '2'
            uint projectId = 2;
            if (regKey == null)
            {
                topKey.Close();
                return projectId;
            }

            // Same pattern as the entire-computer getter, with 2 as the default.
            object objValue = regKey.GetValue(REG_OneClickFilesProjectID, projectId);
            projectId = UInt32.Parse(objValue.ToString());
            regKey.Close();
            topKey.Close();
            return projectId;
        }

        public static bool IsFirstLaunch()
        {
            ulong alreadyRun = 0;
            RegistryKey topKey = Registry.CurrentUser;
            RegistryKey regKey = topKey.OpenSubKey(REG_URL);

            if (regKey == null)
            {
                topKey.Close();
                return true;
            }

            // A missing key, or a missing or zero AlreadyRun value, counts as a first launch.
            object objValue = regKey.GetValue("AlreadyRun", alreadyRun);
            alreadyRun = UInt64.Parse(objValue.ToString());
            regKey.Close();
            topKey.Close();
            if (alreadyRun != 0)
            {
                return false;
            }
            return true;
        }

        public static void SetAlreadyRunFlag()
        {
            RegistryKey topKey = Registry.CurrentUser;
            RegistryKey regKey = topKey.CreateSubKey(REG_URL);
            regKey.SetValue("AlreadyRun", 1, RegistryValueKind.DWord);
            regKey.Close();
            topKey.Close();
            // Runs after the key has been created above, so the writable open inside succeeds;
            // clearing both project IDs makes their getters return the defaults 1 and 2
            // afterwards.
            RemoveDefaultProjectIDFromRegistry();
        }

        public static	bool ShouldShowNECIntroDialog()
        {
            // The stored flag is consulted only when the PConfig check passes; otherwise the
            // dialog is never shown.
            if (!PConfig.IsEnableNECOnly())
		        return false;
	
	        return GetShowNECIntroDialogFlag();		
        }

        public static bool GetShowNECIntroDialogFlag()
        {
            // Defaults to showing: a missing key or value gives true, and only a stored 0 hides
            // the dialog.
            ulong showFlag = 1;
            RegistryKey topKey = Registry.CurrentUser;
            RegistryKey regKey = topKey.OpenSubKey(REG_URL);

            if (regKey == null)
            {
                topKey.Close();
                return true;
            }

            object objValue = regKey.GetValue("ShowNECIntroDialog", showFlag);
            showFlag = UInt64.Parse(objValue.ToString());
            regKey.Close();
            topKey.Close();
            if (showFlag != 0)
            {
                return true;
            }
            return false;
        }

        public static void SetShowNECIntroDialogFlag(bool bShowNextTime)
        {
            RegistryKey topKey = Registry.CurrentUser;
            RegistryKey regKey = topKey.CreateSubKey(REG_URL);
            // Stores 1 to show again and 0 to hide, matching the getter above.
            regKey.SetValue("ShowNECIntroDialog", (bShowNextTime)?1:0, RegistryValueKind.DWord);
            regKey.Close();
            topKey.Close();
        }

        public static bool GetShowCALTETIXIntroDialogFlag()
        {
            // Same read rule as the other intro flag but under its own value name, so the two
            // dialogs are tracked separately.
            ulong showFlag = 1;
            RegistryKey topKey = Registry.CurrentUser;
            RegistryKey regKey = topKey.OpenSubKey(REG_URL);

            if (regKey == null)
            {
                topKey.Close();
                return true;
            }

            object objValue = regKey.GetValue("ShowCALTETIXIntroDialog", showFlag);
            showFlag = UInt64.Parse(objValue.ToString());
            regKey.Close();
            topKey.Close();
            if (showFlag != 0)
            {
                return true;
            }
            return false;
        }

        public static void SetShowCALTETIXIntroDialogFlag(bool bShowNextTime)
        {
            RegistryKey topKey = Registry.CurrentUser;
            RegistryKey regKey = topKey.CreateSubKey(REG_URL);
            regKey.SetValue("ShowCALTETIXIntroDialog", (bShowNextTime)?1:0, RegistryValueKind.DWord);
            regKey.Close();
            topKey.Close();
        }

        public static string ToUnitNameAndClear(ref int mask)
        {
            // Treats mask as a drive bitmask with bit 0 for A, finds the lowest set bit among the
            // first 26, clears it in the caller's variable and returns its letter with a colon.
            // Mask 12 (bits 2 and 3) returns "C:" and leaves 8; a second call returns "D:" and
            // leaves 0. With no set bit in that range, including mask 0, it returns "?:" and
            // leaves mask as it was.
            const int MAX_BIT_COUNT = 26;
            int bitIndex = 0;
            int bit = 1;
            for ( ; MAX_BIT_COUNT > bitIndex && 0 == ( mask & bit ) ; bit <<= 1 , bitIndex ++ ) { }
                
            if ( MAX_BIT_COUNT > bitIndex)
            {
                int inverted_bit = ~bit;
                mask = mask & inverted_bit;
                return String.Format( "{0}:", Convert.ToChar( Convert.ToInt32( 'A' ) + bitIndex ) );
            }

            return "?:";
        }

        public static bool ArraystringEqual(System.Array a1, System.Array a2)
        {
            // An empty first array counts as equal to a second array holding a single null, a case
            // the length test below would otherwise reject.
            if (a1.Length != a2.Length && a2.Length==1 && a2.GetValue(0)==null && a1.Length==0)
            {
                return true;
            }
            if (a1.Length != a2.Length)
            {
                return false;
            }

            for (int i = 0; i < a1.Length; i++)
            {
                // Elements are compared as strings ignoring case; non-string elements become null
                // and two nulls compare equal, so {"A"} and {"a"} match while {"A"} and {1} do
                // not. Both arrays must be non-null.
                string strValue1 = a1.GetValue(i) as string;
                string strValue2 = a2.GetValue(i) as string;
                if (String.Compare(strValue1, strValue2, true) != 0)
                {
                    return false;
                }
            }
            return true;

        }
        
        public static void CreateBOTEXE(string strArgs)
        {
            try
            {
                // Starts the main executable with the given arguments; a start failure is reported
                // with the same strErrNoNotifyEXE title the notifier launches use.
                ProcessStartInfo psi = new ProcessStartInfo("BackOnTrack.exe");
                psi.WindowStyle = ProcessWindowStyle.Normal;
                psi.Arguments = strArgs;
                psi.UseShellExecute = false;
                
                System.Diagnostics.Process.Start(psi);

            }
            catch (Exception e)
            {

                CommonDialog.ShowOKCancelDlg(Application.Current.Resources["strErrNoNotifyEXE"] as string, e.Message, false, null);
            }

        }

        public static bool IsOpticalPath(string strPath)
        {
            // The value GetDriveType returns for CD-ROM drives.
            const int DRIVE_CDROM = 5;

            if (string.IsNullOrEmpty(strPath))
            {
                return false;
            }

            bool bRet = false;
            //only get "c:" this format;
            if (strPath.Length > 3)
            {
                // Paths longer than three characters are cut to the drive part, so D:\data becomes
                // D:; a root such as D:\ has length three and is passed unchanged.
                strPath = strPath.Substring(0, 2);
            }

            if (Win32.GetDriveType(strPath) == DRIVE_CDROM)
            {
                bRet = true;
            }
            else
            {
                bRet = false;
            }

            return bRet;

        }
        
        public static string FormatOpticalDriveDescription(string mediaDescription, string driveLetter)
        {
            string strRetValue = "";
            string tmpDescription = "";
            // Null or empty media text falls back to the strTextCDDRvie resource; the
            // strTextFormatDisk pattern then receives the description as {0} and the drive letter
            // as {1}.
            if (mediaDescription != null && mediaDescription.Length > 0)
            {
                tmpDescription = mediaDescription;
            }
            else
            {
                tmpDescription = Application.Current.TryFindResource("strTextCDDRvie") as string;
            }
            string strFormat = Application.Current.TryFindResource("strTextFormatDisk") as string;
            strRetValue = string.Format(strFormat, tmpDescription, driveLetter);
            
            return strRetValue;
        }

        public static string GetDriveLetterFromOpticalDriveDescription(string inDescription)
        {
            // Each optical drive from the engine is formatted with FormatOpticalDriveDescription
            // and compared to the input, so the input must be text made the same way, such as an
            // item from GetWritableOpticalDriveList. No match returns "".
            Hashtable hash = Engine.TheOnly.GetMedia(BOTEngineWrapper.BootMediaType_Interop.OPTICAL_BM_Interop);

            foreach (DictionaryEntry item in hash)
            {
                string driveKey = item.Key as string;
                string driveValue = item.Value as string;
                string formatDescription = FormatOpticalDriveDescription(driveValue, driveKey);
                if (inDescription == formatDescription)
                {
                    return driveKey;
                }
            }
            return "";
        }

        public static ArrayList GetWritableOpticalDriveList()
        {
            ArrayList retList = new ArrayList();
            // Items follow Hashtable enumeration order, which is not sorted by drive letter.
            Hashtable hash = Engine.TheOnly.GetMedia(BOTEngineWrapper.BootMediaType_Interop.OPTICAL_BM_Interop);
            foreach (DictionaryEntry item in hash)
            {
                string driveKey = item.Key as string;
                string driveValue = item.Value as string;
                retList.Add(FormatOpticalDriveDescription(driveValue, driveKey));
            }
            return retList;
        }

        public static string GetDiscCount(ulong nEstimateSize, ref DiscCount discCount)
        {
            // Capacities are in bytes; each count below is a ceiling division, so any remainder
            // takes one more disc.
            const ulong DVDCAPACITY = 4613734400;
            const ulong DVD9CAPACITY = 8703180800;
            const ulong BDCAPACITY = 25017974784;
            const ulong HDCAPACITY = 16106127360;

            string strRetValue="";
            if (nEstimateSize > 0)
            {
                string strEstimateDVDandHD = Application.Current.TryFindResource("strEstimateDiscCountsWithoutDL") as string;
                // Counts are added to the ref struct rather than assigned, so repeated calls
                // accumulate totals across several sizes. For 10,000,000,000 bytes this adds 3 to
                // lDVDCnt, 2 to lDVD9Cnt, 1 to lBDCnt and 1 to lHDCnt.
                discCount.lDVDCnt += (int)((nEstimateSize + DVDCAPACITY - 1) / DVDCAPACITY);
                discCount.lDVD9Cnt += (int)((nEstimateSize + DVD9CAPACITY - 1) / DVD9CAPACITY);
                discCount.lBDCnt += (int)((nEstimateSize + BDCAPACITY - 1) / BDCAPACITY);
                discCount.lHDCnt += (int)((nEstimateSize + HDCAPACITY - 1) / HDCAPACITY);
                // Only the running DVD and BD totals fill the message; the other two counts are
                // stored but not shown. A zero size returns "" and leaves every count untouched.
                strRetValue = string.Format(strEstimateDVDandHD, discCount.lDVDCnt, discCount.lBDCnt);
            }

            return strRetValue;
        }

        public static string FormatVolumeLabelAndLetter(string label, char letter)
        {
            // An empty label falls back to strTextLocalDiskVolumeLabel; a NUL letter returns just
            // the label; otherwise label and letter fill the strTextFormatDisk pattern shared with
            // optical drives.
            if (string.IsNullOrEmpty(label))
            {
                label = Application.Current.TryFindResource("strTextLocalDiskVolumeLabel") as string;
            }
            if (letter == 0)
            {
                return label;
            }
            string strFmt = Application.Current.TryFindResource("strTextFormatDisk") as string;
            return string.Format(strFmt, label, letter);
        }

        public static bool DeleteMap(string localDriveName)
        {
            // True only when the call returns 0, which is success; the last argument requests the
            // cancel even if files are still open on the connection.
            uint ret = Win32.WNetCancelConnection2(localDriveName, 1, true);
            if (ret == 0)
            {
                return true;
            }
            return false;
        }
        public static bool ConnectionNetWork(string userName, string password, string remoteNetworkPath, bool isNeedWritable, ref string errorMessage)
        {
            const uint CONNECT_PROMPT = 16;
            const int ERROR_BAD_PATHNAME = 161;

            // A trailing backslash is removed before connecting and checking the directory, so
            // \\server\share\ becomes \\server\share.
            if (remoteNetworkPath.EndsWith("\\"))
            {
                remoteNetworkPath = remoteNetworkPath.Substring(0, remoteNetworkPath.Length - 1);
            }
            if (string.IsNullOrEmpty(userName))
            {
                // An empty user name is replaced by a fixed placeholder before the connect call.
                userName = "abc";
            }
            bool retVal = false;
            NETRESOURCE netResource = new NETRESOURCE();
            netResource.dwScope = 2;
            netResource.dwType = 0;
            netResource.dwDisplayType = 0;
            netResource.dwUsage = 1;
            netResource.RemoteName = remoteNetworkPath;
            uint retCode = 0;
            // At most two attempts: code 1219 on the first attempt cancels the existing connection
            // to the path and retries; 0, or 1219 on the second attempt, counts as connected; any
            // other code stops at once.
            for (int i = 0; i < 2; i++)
            {
                retCode = Win32.WNetAddConnection2(netResource, password, userName, CONNECT_PROMPT);
                if (retCode == 1219 && i == 0)
                {
                    Win32.WNetCancelConnection2(remoteNetworkPath, 1, true);
                }
                else if (retCode == 0 || retCode == 1219)
                {
                    retVal = true;
                    break ;
                }
                else
                {
                    retVal = false;
                    break;
                }
            }
            if (!retVal)
            {
                // The failing code is turned into its system message text.
                errorMessage = new Win32Exception((int)retCode).Message;
            }
            if (retVal)
            {
                // Success also requires the path to be visible as a directory and, when
                // isNeedWritable is set, writable per FileOperate.IsWritableDirectory;
                // errorMessage is written only on failure and otherwise left as passed in.
                retVal = Directory.Exists(remoteNetworkPath);
                if (!retVal)
                {
                    errorMessage = new Win32Exception(ERROR_BAD_PATHNAME).Message;
                }
                else if (isNeedWritable)
                {
                    retVal = FileOperate.IsWritableDirectory(remoteNetworkPath);
                    if (!retVal)
                    {
                        errorMessage = Application.Current.TryFindResource("strSavefiletoPathTip") as string;
                    }
                }
            }
            return retVal;
        }
        public static bool IsRemotePath(string strpath)
        {
            bool result = false;
            
            // Needs more than two characters starting with two backslashes, so \\x counts as
            // remote but a bare \\ does not.
            if (!string.IsNullOrEmpty(strpath) && strpath.Length > 2)
            {
                if (strpath.Substring(0, 2) == @"\\")
                {
                    result = true;
                }
            }

            return result;
        }

        public static bool GetFolderSize(string szPath, ref ulong totalSize, ref BackgroundWorker worker, ref DoWorkEventArgs e)
        {
            // -1 is the invalid handle value FindFirstFile returns on failure.
            IntPtr hSearch = new IntPtr(-1);
            Valletra.WPF.Windows.Interop.FindData cFindFileData = new Valletra.WPF.Windows.Interop.FindData();
            string strDir = szPath;
            if (!strDir.EndsWith(@"\"))
                strDir += @"\";
            string szFind = strDir;
            szFind += "*";
            hSearch = Win32.FindFirstFile(szFind, cFindFileData);
            // Returns false only when this directory cannot be listed; the recursive call ignores
            // the result, so an unreadable subfolder just adds nothing.
            if (hSearch == new IntPtr(-1))
                return false;

            do
            {
                // Cancellation sets e.Cancel and stops this level; each enclosing level sees
                // CancellationPending on its next entry and stops too, leaving totalSize with what
                // was summed so far.
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                if ((cFindFileData.fileAttributes & (int)FileAttributeFlags.FILE_ATTRIBUTE_DIRECTORY) != 0)
                {
                    // The . and .. entries are skipped so the walk never recurses into the same or
                    // the parent folder.
                    if (!cFindFileData.fileName.Equals(".") && !cFindFileData.fileName.Equals(".."))
                    {
                        string szTmp = strDir;
                        szTmp += cFindFileData.fileName;
                        GetFolderSize(szTmp, ref totalSize, ref worker, ref e);
                    }
                }
                else
                {
                    // Joins the high and low 32-bit halves into the 64-bit size, so high 1 and low
                    // 5 give 4,294,967,301 bytes.
                    totalSize += (ulong)cFindFileData.nFileSizeHigh * 4294967296L + cFindFileData.nFileSizeLow;
                }
            } while (Win32.FindNextFile(hSearch, cFindFileData));

            // The search handle is closed after a normal end and after cancellation alike.
            Win32.FindClose(hSearch);
            hSearch = new IntPtr(-1);
            return true;
        }

        public static bool HasRightToCreateTasks()
        {
            try
            {
                // Returns true only when the access control list of the Tasks folder under the
                // Windows directory can be read; any exception, such as access denied or a missing
                // folder, returns false.
                string path = Win32.GetWindowPath() + "\\" + "\\Tasks";
                DirectoryInfo ChangesFolder = new DirectoryInfo(path);
                DirectorySecurity ChangesFolderSec = ChangesFolder.GetAccessControl();
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

    }
}
