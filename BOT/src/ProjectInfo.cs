/*
 * Holds one backup project's settings as an engine descriptor (prjDesc), plus the display strings
 * derived from it, and provides defaults, copying, comparison and formatting for them. The
 * constructor fills prjDesc through SetDefaultSetting, whose type-specific branches depend on the
 * projType held at call time. Clone builds a fresh default instance and overwrites it field by
 * field. FormatProjectstringInfo turns prjDesc into schedule, run-time, backup-type and source
 * text and, on request, rebuilds prjDesc.description through SetDescription.
 * SetOneClickComputerSource rewrites the volume selection and source folders from the engine's
 * disk list.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Valletra.WPF.Windows.Interop;
using ZentaVex.Mediascape.Recover.BackOnTrack;

namespace BOT
{
    /// <summary>
    /// Clone returns an object that must be cast back to ProjectInfo. The copy gets its own folder,
    /// disk and partition arrays, so editing those lists in the copy leaves this instance
    /// unchanged.
    /// </summary>
    public class ProjectInfo : ICloneable
    {
        /// <summary>
        /// Descriptor exchanged with the engine; ProjectManager passes it by ref to the create,
        /// update and query calls, and QueryProject fills it in place.
        /// </summary>
        public BOTEngineWrapper.ProjectDesc_Interop prjDesc;

        public string strScheduleType;
        public string strScheduleName;
        /// <summary>
        /// Optional display name for the destination; when it is null or empty,
        /// FormatProjectstringInfo puts the raw destination path into the description instead.
        /// </summary>
        public string strDestShowName;
        public string strBackupType;
        bool isRunning;

        bool isNewProject;
        bool isOpticalDest;
        /// <summary>
        /// Source summary: category names plus include folders for file backups, or the
        /// entire-computer text for one-click computer backups; FormatProjectstringInfo overwrites
        /// it only for those types.
        /// </summary>
        public string strSrcContent;
        public uint projectID;

        public bool IsRunning { get { return isRunning; } set { isRunning = value; } }
        public bool IsNewProject { get { return isNewProject; } set { isNewProject = value; } }
        /// <summary>
        /// The getter asks Windows for the destination's drive type on every read and stores the
        /// answer, so a value given through the setter lasts only until the next read; Clone copies
        /// just the stored field.
        /// </summary>
        public bool IsOpticalDest
        {
            get
            {
                if ((Win32.GetDriveType(prjDesc.destination)) == Win32.DRIVE_CDROM)
                {
                    isOpticalDest = true;
                }
                else
                {
                    isOpticalDest = false;
                }

                return isOpticalDest;
            }
            set
            {
                isOpticalDest = value;
            }
        }

        /// <summary>
        /// Every new instance reads the clock and the default destination through
        /// SetDefaultSetting, so instances made in different minutes differ in schedule_hour and
        /// schedule_minute.
        /// </summary>
        public ProjectInfo()
        {
            this.SetDefaultSetting();
        }

        /// <summary>
        /// True for the two whole-computer types, one-click and normal; every file backup type
        /// gives false.
        /// </summary>
        public bool IsDRProject                     //DR means Disk Recover
        {
            get
            {
                bool DR = false;
                if (prjDesc.projType == (uint)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_ONECLICKCOMPUTERBACKUP ||
                    prjDesc.projType == (uint)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_NORMALCOMPUTERBACKUP)
                {
                    DR = true;
                }
                return DR;
            }
        }

        public Object Clone()
        {
            return this.MemberDeepClone();
        }

        /// <summary>
        /// Starts from a new default instance and copies the listed fields over it; fields not
        /// assigned here, such as description, isVerify, the run times, the display strings and
        /// IsRunning, keep a new instance's values.
        /// </summary>
        private ProjectInfo MemberDeepClone()
        {
            ProjectInfo newPrj = new ProjectInfo();
            newPrj.isNewProject = this.isNewProject;
            newPrj.projectID = this.projectID;
            newPrj.isOpticalDest = this.isOpticalDest;
            newPrj.strSrcContent = this.strSrcContent;

            newPrj.prjDesc.categoryBits = this.prjDesc.categoryBits;
            newPrj.prjDesc.destination = this.prjDesc.destination;
            newPrj.prjDesc.compressionRate = this.prjDesc.compressionRate;
            newPrj.prjDesc.incrementalType = this.prjDesc.incrementalType;
            newPrj.prjDesc.projType = this.prjDesc.projType;
            newPrj.prjDesc.incrementalTimes = this.prjDesc.incrementalTimes;

            newPrj.prjDesc.shutdown = this.prjDesc.shutdown;
            newPrj.prjDesc.isDetailedScheduling = this.prjDesc.isDetailedScheduling;
            newPrj.prjDesc.isEncrypt = this.prjDesc.isEncrypt;

            newPrj.prjDesc.schedule_dayof = this.prjDesc.schedule_dayof;
            newPrj.prjDesc.schedule_hour = this.prjDesc.schedule_hour;
            newPrj.prjDesc.schedule_interval = this.prjDesc.schedule_interval;
            newPrj.prjDesc.schedule_minute = this.prjDesc.schedule_minute;
            newPrj.prjDesc.scheduleType = this.prjDesc.scheduleType;
            newPrj.prjDesc.passwd = this.prjDesc.passwd;
            newPrj.prjDesc.isSaveExcludeList = this.prjDesc.isSaveExcludeList;

            // Array.Resize sizes the copy's array to the source length and CopyTo then fills every
            // slot, so no array is shared; the string elements are shared references, and strings
            // cannot be changed in place.
            System.Array.Resize<string>(ref newPrj.prjDesc.listFolders, this.prjDesc.listFolders.Length);
            this.prjDesc.listFolders.CopyTo(newPrj.prjDesc.listFolders, 0);

            System.Array.Resize<string>(ref newPrj.prjDesc.listIncludeFolders, this.prjDesc.listIncludeFolders.Length);
            this.prjDesc.listIncludeFolders.CopyTo(newPrj.prjDesc.listIncludeFolders, 0);

            System.Array.Resize<string>(ref newPrj.prjDesc.listExlcudeFolders, this.prjDesc.listExlcudeFolders.Length); ;
            this.prjDesc.listExlcudeFolders.CopyTo(newPrj.prjDesc.listExlcudeFolders, 0);

            newPrj.prjDesc.volsInfo_cs.bSelected = this.prjDesc.volsInfo_cs.bSelected;
            // arrDiskInf holds structs, so CopyTo copies each element, but the arrPartInf array
            // inside each element is still shared until the loop below replaces it with a fresh
            // array.
            System.Array.Resize<BOTEngineWrapper.DiskInf_Interop>(ref newPrj.prjDesc.volsInfo_cs.arrDiskInf, this.prjDesc.volsInfo_cs.arrDiskInf.Length);
            this.prjDesc.volsInfo_cs.arrDiskInf.CopyTo(newPrj.prjDesc.volsInfo_cs.arrDiskInf, 0);
            // Gives each copied disk its own partition array of the source's length. Example:
            // source disks with three and one partitions produce new arrays of lengths 3 and 1,
            // and the default five-slot arrays are dropped.
            for (int i = 0; i < this.prjDesc.volsInfo_cs.arrDiskInf.Length; i++)
            {
                newPrj.prjDesc.volsInfo_cs.arrDiskInf[i].bSelected = this.prjDesc.volsInfo_cs.arrDiskInf[i].bSelected;
                newPrj.prjDesc.volsInfo_cs.arrDiskInf[i].arrPartInf = new BOTEngineWrapper.PartInf_Interop[this.prjDesc.volsInfo_cs.arrDiskInf[i].arrPartInf.Length];
                this.prjDesc.volsInfo_cs.arrDiskInf[i].arrPartInf.CopyTo(newPrj.prjDesc.volsInfo_cs.arrDiskInf[i].arrPartInf, 0);
                for (int j = 0; j < this.prjDesc.volsInfo_cs.arrDiskInf[i].arrPartInf.Length; j++)
                {
                    newPrj.prjDesc.volsInfo_cs.arrDiskInf[i].arrPartInf[j].bSelected = this.prjDesc.volsInfo_cs.arrDiskInf[i].arrPartInf[j].bSelected;
                }
            }

            //1.5.1 add instant recover 
            newPrj.prjDesc.irInf.createStateDaysInterval = this.prjDesc.irInf.createStateDaysInterval;
            newPrj.prjDesc.irInf.removeStateDaysInterval = this.prjDesc.irInf.removeStateDaysInterval;
            newPrj.prjDesc.irInf.isEnableIR = this.prjDesc.irInf.isEnableIR;
            newPrj.prjDesc.irInf.isAutoCreateState = this.prjDesc.irInf.isAutoCreateState;
            newPrj.prjDesc.irInf.isAutoRemoveState = this.prjDesc.irInf.isAutoRemoveState;

            return newPrj;
        }

        /// <summary>
        /// Compares the user-editable settings and returns false at the first difference.
        /// incrementalTimes matters only when both sides are normal file backups: it is skipped for
        /// other types, and when the types differ the projType check fails anyway. volsInfo_cs,
        /// irInf, isEncrypt and the display strings take no part.
        /// </summary>
        public bool IsEqual(ProjectInfo _Right)
        {
            if (this.prjDesc.categoryBits != _Right.prjDesc.categoryBits)
            {
                return false;
            }
            if (this.prjDesc.destination != _Right.prjDesc.destination)
            {
                return false;
            }
            if (this.prjDesc.compressionRate != _Right.prjDesc.compressionRate)
            {
                return false;
            }
            if (this.prjDesc.incrementalType != _Right.prjDesc.incrementalType)
            {
                return false;
            }
            if (this.prjDesc.projType == (uint)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_NORMALFILEBACKUP)
            {
                if (this.prjDesc.incrementalTimes != _Right.prjDesc.incrementalTimes)
                {
                    return false;
                }
            }
            if (this.prjDesc.shutdown != _Right.prjDesc.shutdown)
            {
                return false;
            }
            if (this.prjDesc.isDetailedScheduling != _Right.prjDesc.isDetailedScheduling)
            {
                return false;
            }
            if (this.prjDesc.passwd != _Right.prjDesc.passwd)
            {
                return false;
            }
            if (this.prjDesc.projType != _Right.prjDesc.projType)
            {
                return false;
            }
            if (this.prjDesc.schedule_dayof != _Right.prjDesc.schedule_dayof)
            {
                return false;
            }
            if (this.prjDesc.schedule_hour != _Right.prjDesc.schedule_hour)
            {
                return false;
            }
            if (this.prjDesc.schedule_interval != _Right.prjDesc.schedule_interval)
            {
                return false;
            }
            if (this.prjDesc.schedule_minute != _Right.prjDesc.schedule_minute)
            {
                return false;
            }
            if (this.prjDesc.scheduleType != _Right.prjDesc.scheduleType)
            {
                return false;
            }
            if (this.prjDesc.isSaveExcludeList != _Right.prjDesc.isSaveExcludeList)
            {
                return false;
            }
            if (!Utils.ArraystringEqual(this.prjDesc.listFolders, _Right.prjDesc.listFolders))
            {
                return false;
            }
            // The defaults hold a one-slot include list with a null entry, while this side may
            // hold an empty array; both mean "no include folders", so only the exclude lists are
            // left to compare in this case.
            if ((_Right.prjDesc.listIncludeFolders.Length == 1 && _Right.prjDesc.listIncludeFolders[0] == null) && this.prjDesc.listIncludeFolders.Length == 0)
            {
                return Utils.ArraystringEqual(this.prjDesc.listExlcudeFolders, _Right.prjDesc.listExlcudeFolders);
            }
            // Outside the default-versus-empty case above, the include and exclude lists must each
            // match as Utils.ArraystringEqual judges them.
            if (!Utils.ArraystringEqual(this.prjDesc.listIncludeFolders, _Right.prjDesc.listIncludeFolders))
            {
                return false;
            }
            if (!Utils.ArraystringEqual(this.prjDesc.listExlcudeFolders, _Right.prjDesc.listExlcudeFolders))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Acts only for the one-click computer type. It reloads the volume layout from the engine,
        /// marks every disk and partition selected, and sets listFolders to one root path per
        /// lettered partition, in disk and partition order.
        /// </summary>
        public void SetOneClickComputerSource()
        {
            if (prjDesc.projType == (uint)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_ONECLICKCOMPUTERBACKUP)
            {
                ProjectManager.TheOnlyManager.GetDRVolumesInfo(ref prjDesc.volsInfo_cs);
                prjDesc.volsInfo_cs.bSelected = true;
                ArrayList listEntireComputerPath = new ArrayList();
                // The loops run to the engine's nDiskCount and nPartCount, not to the array
                // lengths.
                for (int i = 0; i < prjDesc.volsInfo_cs.nDiskCount; i++)
                {
                    prjDesc.volsInfo_cs.arrDiskInf[i].bSelected = true;
                    for (int j = 0; j < prjDesc.volsInfo_cs.arrDiskInf[i].nPartCount; j++)
                    {
                        prjDesc.volsInfo_cs.arrDiskInf[i].arrPartInf[j].bSelected = true;
                        // A drive letter of 0 marks a partition without a letter; it stays
                        // selected but adds no folder. Example: partitions lettered C, none and D
                        // give listFolders {"C:\", "D:\"}, and with no lettered partition at all
                        // the array ends up empty.
                        if (prjDesc.volsInfo_cs.arrDiskInf[i].arrPartInf[j].chDriveLetter != 0)
                        {
                            char drive = (char)prjDesc.volsInfo_cs.arrDiskInf[i].arrPartInf[j].chDriveLetter;
                            string Path = drive.ToString() + ":\\";
                            listEntireComputerPath.Add(Path);
                        }
                    }
                }
                System.Array.Resize<string>(ref prjDesc.listFolders, listEntireComputerPath.Count);
                listEntireComputerPath.CopyTo(prjDesc.listFolders);
            }
        }

        /// <summary>
        /// SetDefaultSetting will create a default setting project for "One Click Back up your Computer" according
        /// to Human Interface for 1.2
        /// </summary>
        public void SetDefaultSetting()
        {
            // Preallocates a default layout of five disks with five partitions each; Clone resizes
            // these arrays to match its source.
            prjDesc.volsInfo_cs.arrDiskInf = new BOTEngineWrapper.DiskInf_Interop[5];
            int i;
            for (i = 0; i < 5; i++)
            {
                prjDesc.volsInfo_cs.arrDiskInf[i].arrPartInf = new BOTEngineWrapper.PartInf_Interop[5];
            }
            prjDesc.description = "";
            prjDesc.destination = "";
            prjDesc.lastRunTime = "";
            prjDesc.passwd = "";
            // One slot each, so the lists are never null. IsEqual treats a one-slot include list
            // holding null as equal to an empty one, and SaveExcludeFile writes a null exclude
            // entry as a blank line.
            prjDesc.listFolders = new string[1];
            prjDesc.listIncludeFolders = new string[1];
            prjDesc.listExlcudeFolders = new string[1];
            prjDesc.categoryBits = 0;
            prjDesc.compressionRate = (int)COMPRESSION_TYPE.BACKUP_TYPE_BALANCED;
            prjDesc.incrementalType = (int)BOTEngineWrapper.ProjectIncrementalType_Interop.ProjectIncrementalType_Full;
            prjDesc.scheduleType = (int)BOTEngineWrapper.ProjectScheduleType_Interop.PST_RunOnce;
            prjDesc.schedule_hour = System.DateTime.Now.Hour;
            prjDesc.schedule_minute = System.DateTime.Now.Minute;
            prjDesc.schedule_interval = 1;
            prjDesc.shutdown = (ushort)BOTEngineWrapper.ShutDownPCType_Interop.NONE;
            prjDesc.isVerify = true;
            prjDesc.destination = Utils.GetDefaultDestination();
            prjDesc.incrementalTimes = 3;
            prjDesc.volsInfo_cs.bSelected = true;

            // These branches apply only when projType already holds a matching value. A caller
            // that sets projType and then calls this method again gets the type's folders, while
            // the constructor's call uses whatever projType the field starts with.
            if (prjDesc.projType == (uint)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_FFULLBACKUP ||
                prjDesc.projType == (uint)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_NORMALFILEBACKUP)
            {
                prjDesc.categoryBits = (ulong)CategoryType.CATEGORY_ALL;
                this.strSrcContent = FileCategoryBar.GetCategoryStringFromBits(prjDesc.categoryBits);
                ArrayList listCategoryPath = new ArrayList();
                listCategoryPath = Utils.GetCategoryPaths();
                // Replaces listFolders with the category paths from Utils, and gives the include
                // list three slots: Favorites, the desktop, and a Downloads folder.
                prjDesc.listFolders = new string[listCategoryPath.Count];
                listCategoryPath.CopyTo(prjDesc.listFolders);
                prjDesc.listIncludeFolders = new string[3];

                //Add the Default Include folder

                //Add favorites path to the default include folder
                prjDesc.listIncludeFolders[0] = Environment.GetFolderPath(Environment.SpecialFolder.Favorites);
                //1.5.2 add desktop to the default include folder
                prjDesc.listIncludeFolders[1] = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                //1.8 add "download" folder in "my picturs" directory
                String mypicturepath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                // Downloads is taken as a sibling of My Pictures: the path is cut at its last
                // backslash and "\Downloads" is appended, so C:\Users\name\Pictures gives
                // C:\Users\name\Downloads. The slot is filled only if that folder exists;
                // otherwise it stays null, which FormatProjectstringInfo skips.
                int last_split_index = mypicturepath.LastIndexOf('\\');
                String joint_path = mypicturepath.Substring(0, last_split_index);
                joint_path = joint_path + "\\Downloads";
                bool direxists = System.IO.Directory.Exists(joint_path);
                if (direxists == true)
                {
                    prjDesc.listIncludeFolders[2] = joint_path;
                }              
            }
            if (prjDesc.projType == (uint)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_ONECLICKCOMPUTERBACKUP)
            {
                // listFolders still has its one slot from above, because the file-backup branch
                // does not run for this type, so index 0 exists.
                if (prjDesc.listFolders.Length > 1)
                {
                    System.Array.Resize<string>(ref prjDesc.listFolders, 1);
                }
                prjDesc.listFolders[0] = "C:\\";
            }

            // Instant Recover Info 
            prjDesc.irInf.createStateDaysInterval = 7;
            // With the 7-day create interval above and 15 days here, automatic creation and
            // removal are on while instant recover itself stays disabled.
            prjDesc.irInf.removeStateDaysInterval = 15;

            prjDesc.irInf.isAutoCreateState = true;
            prjDesc.irInf.isAutoRemoveState = true;
            prjDesc.irInf.isEnableIR = false;
        }

        #region Format the UI String
        /// <summary>
        /// Formats the description from resource strings using the source text and the destination;
        /// a null source gives an empty string. The parameter hides the field of the same name, so
        /// the caller chooses which source text is used.
        /// </summary>
        public string SetDescription(string strSrcContent, string destination)
        {
            if (strSrcContent == null)
            {
                return "";
            }
            string strPartSrc = strSrcContent;
            // Example: with a limit of 50, a 60-character source keeps its first 50 characters and
            // gets "..." added, 53 characters in all.
            if (strSrcContent.Length > Constants.MAX_SOURCE_DESCRIPTION_LEN) // if large than 50 char just cut it off
            { 
                strPartSrc = strSrcContent.Substring(0, Constants.MAX_SOURCE_DESCRIPTION_LEN) + "...";
            }
            string descFormat = System.Windows.Application.Current.Resources["strBackupProjectDescription"] as string;
            string strDescription = String.Format(descFormat, strPartSrc, destination);
           
            if ((prjDesc.projType == (uint)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_NORMALFILEBACKUP ||
               prjDesc.projType == (uint)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_FFULLBACKUP ||
               prjDesc.projType == (uint)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_ONECLICKCOMPUTERBACKUP ||
               prjDesc.projType == (uint)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_NORMALCOMPUTERBACKUP))
            {
                String strUserName = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                if ((null != strUserName) && (strUserName.Length > 0))
                {
                    // Keeps the text after the first backslash, so DOMAIN\name gives name; without
                    // a backslash IndexOf returns -1 and the whole name is kept.
                    strUserName = strUserName.Substring(strUserName.IndexOf("\\") + 1);
                    descFormat = System.Windows.Application.Current.Resources["strBackupProjectCreatebyDesc"] as string;
                    strDescription = String.Format(descFormat, strUserName, strPartSrc, destination);
                }
            }
            return strDescription;
        }
        /// <summary>
        /// Recomputes the display strings and writes placeholder text into prjDesc's run-time
        /// fields. With isFromUI true it also rebuilds prjDesc.description; CreateProject and
        /// SaveProject pass true before sending prjDesc, and the query paths pass false to keep the
        /// engine's description.
        /// </summary>
        public void FormatProjectstringInfo(bool isFromUI)
        {
            if(this.prjDesc.scheduleType == (int)BOTEngineWrapper.ProjectScheduleType_Interop.ProjectScheduleType_NotYetSet_Interop)
            {
                strScheduleType = System.Windows.Application.Current.Resources["strNotscheduled"] as string;
            }
            else
            {
                strScheduleType = Utils.GetScheduleTypeStringFromId((BOTEngineWrapper.ProjectScheduleType_Interop)this.prjDesc.scheduleType);
            }
            // The running text is written before the empty check, so a running project shows it in
            // place of its next run time, and the never-run text applies only to an idle project
            // without one.
            if (this.IsRunning)
            {
                this.prjDesc.nextRunTime = System.Windows.Application.Current.Resources["strRunning"] as string;
            }
            if ((this.prjDesc.nextRunTime == null) || (this.prjDesc.nextRunTime == ""))
            {
                this.prjDesc.nextRunTime = System.Windows.Application.Current.Resources["strLastRunNever"] as string;
            }
            // A project that has never run also gets lastRunErrorCode reset to 0, so no error code
            // accompanies the never-run text.
            if ((this.prjDesc.lastRunTime == null) || (this.prjDesc.lastRunTime == ""))
            {
                this.prjDesc.lastRunErrorCode = 0;
                this.prjDesc.lastRunTime = System.Windows.Application.Current.Resources["strLastRunNever"] as string;
            }

            strBackupType = Utils.GetBackupTypeStringFromId((BOTEngineWrapper.ProjectIncrementalType_Interop)this.prjDesc.incrementalType);

            if (prjDesc.projType == (uint)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_NORMALFILEBACKUP ||
               prjDesc.projType == (uint)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_FFULLBACKUP)
            {
                // Rebuilds the source from the category names, then appends the lowest path
                // component of each non-empty include folder, joined by ", ". Example: category
                // text A and include folders P and Q give "A, p, q", where p and q come from
                // Utils.GetLowestPathComponent. With empty category text there is no leading
                // comma.
                this.strSrcContent = "";
                this.strSrcContent = FileCategoryBar.GetCategoryStringFromBits(this.prjDesc.categoryBits);

                foreach (string lowestPath in this.prjDesc.listIncludeFolders)
                {
                    if ((lowestPath != null) && (lowestPath.Length > 0))
                    {
                        //Filter the path, filter the right lowest level path of the string array, not all the arrray
                        if((this.strSrcContent != null) && (this.strSrcContent!="")){
                            this.strSrcContent +=", ";
                        }
                        this.strSrcContent += Utils.GetLowestPathComponent(lowestPath);
                    }
                }
            }
            // One-click computer backups show a fixed entire-computer text; types other than this
            // and the two file types keep whatever strSrcContent already holds.
            if (prjDesc.projType == (uint)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_ONECLICKCOMPUTERBACKUP)
            {
                this.strSrcContent = System.Windows.Application.Current.Resources["strTextEntireComputer"] as string;
            }

            if (isFromUI)
            {
                // The image-recovery type is the one listed in GetIRRestorepointlist for
                // instant-recover history; its description is never rebuilt here.
                if (prjDesc.projType != (int)BOTEngineWrapper.ProjectType_Interop.ImageRecovery)
                {
                    String strDest = strDestShowName;
                    if (strDest == null || strDest.Length < 1)
                    {
                        strDest = this.prjDesc.destination;
                    }
                    prjDesc.description = this.SetDescription(this.strSrcContent, strDest);
                }
            }
        }
        #endregion

        #region Save ExcludeFileList to Disk
        /// <summary>
        /// Runs only when isSaveExcludeList is set. It rebuilds the whole text each call: the
        /// resource header, then one exclude path per line. The file goes to the desktop and is
        /// named after the project ID, so ID 7 gives bot4_7_ExcludeFileList.txt.
        /// </summary>
        public void SaveExcludeFile(uint prjId)
        {
            if (!(this.prjDesc.isSaveExcludeList))
            {
                return;
            }
            string tDesktopPath = Win32.GetDesktopDirectory();
            string tExcludeFileName = tDesktopPath + String.Format("\\bot4_{0}_ExcludeFileList.txt", prjId);
            String tOutput = System.Windows.Application.Current.TryFindResource("strFFBakStep1_Exclude") as String;
            foreach (String tPath in prjDesc.listExlcudeFolders)
            {
                tOutput += System.Environment.NewLine;
                tOutput += tPath;
            }
            FileOperate.CreateFile(tExcludeFileName, tOutput);
        }

        #endregion

        /// <summary>
        /// A destination starting with two backslashes, a UNC path such as \\host\share, counts as
        /// remote; drive paths such as D:\Backups do not. The prefix test is ordinal.
        /// </summary>
        public bool IsRemotePath() 
        {
            bool isRemote = false;
            if (prjDesc.destination.StartsWith(@"\\", StringComparison.Ordinal))
            {
                isRemote = true;
            }
            return isRemote;
        }

    }
}
