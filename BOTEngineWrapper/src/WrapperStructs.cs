/*
 * Plain value types that mirror the engine's records for projects, disks and partitions, backup
 * history, progress, task control and boot media; none of them has methods. Records nest by value:
 * a project description embeds the computer's volume layout and its restore-point settings, the
 * layout holds an array of disks, and each disk holds an array of partitions. Strings and arrays
 * are references, so assigning one of these structs copies its scalar fields, but both copies keep
 * sharing the same arrays. Each array comes with a separate count field, and nothing in these
 * types keeps that count equal to the array's length.
 */
using System;

namespace BOTEngineWrapper
{
    /// <summary>
    /// Managed twins of the engine's native records. They are value types with public fields:
    /// callers pass them by ref and fill array elements in place.
    /// </summary>
    public struct Projects_Interop
    {
        /// <summary>
        /// The id count is a field of its own rather than the array's length, so code that fills
        /// the array must also set prjCount.
        /// </summary>
        public uint[] projectIdArray;
        public uint prjCount;
    }

    public struct PartInf_Interop
    {
        public int nPartIndex;
        public ushort chDriveLetter;    // UTF-16 code of the drive letter, 0 = none
        public ulong nPartOffset;
        public ulong nPartUsedBytes;
        public ulong nPartTotalBytes;
        public uint fsType;
        public uint dwItemData;
        public bool bIsLastPart;
        public bool bIsHidden;
        public string VolSetGuid;
        public bool bSelected;
        public string szDriveLabel;
    }

    public struct DiskInf_Interop
    {
        public int nDiskIndex;
        /// <summary>
        /// nPartCount is stored apart from arrPartInf, just as nDiskCount is stored apart from
        /// arrDiskInf below.
        /// </summary>
        public int nPartCount;
        public ulong nDiskUsedTotalBytes;
        public ulong nDiskTotalBytes;
        public bool bSelected;
        public int nIVRDestIndex;
        /// <summary>
        /// Partitions are held by value: writing to arrPartInf[i].bSelected changes the stored
        /// element, but changing a partition copied into a local variable leaves the array
        /// untouched until it is assigned back by index.
        /// </summary>
        public PartInf_Interop[] arrPartInf;
    }

    public struct EntireComputerInf_Interop
    {
        public int nDiskCount;
        public ulong nPCUsedTotalBytes;
        public ulong nPCTotalBytes;
        public bool bSelected;
        /// <summary>
        /// Assigning this struct to another variable copies the totals and flags, but the copy
        /// refers to the same disk array, so a change made through one copy is seen through the
        /// other.
        /// </summary>
        public DiskInf_Interop[] arrDiskInf;
    }

    public struct IRInf_Interop
    {
        public int createStateDaysInterval;
        public int removeStateDaysInterval;
        public bool isEnableIR;
        public bool isAutoCreateState;
        public bool isAutoRemoveState;
    }

    public struct ProjectDesc_Interop
    {
        public int projType;
        public int projTaskType;
        public string destination;
        public string description;
        public string passwd;
        public string netWorkUserName;
        public string netWorkPassword;
        public bool isEncrypt;
        public bool isVerify;
        public ulong categoryBits;
        public int compressionRate;
        public int incrementalType;
        public int incrementalTimes;
        public int scheduleType;
        public bool isDetailedScheduling;
        public int schedule_dayof;
        public int schedule_hour;
        public int schedule_minute;
        public int schedule_interval;
        public ushort shutdown;
        public string lastRunTime;
        public string nextRunTime;
        public int lastRunErrorCode;
        public string[] listFolders;
        public string[] listIncludeFolders;
        public string[] listExlcudeFolders;
        public bool isSaveExcludeList;
        public bool isExcludeTVRecording;
        /// <summary>
        /// The layout is embedded by value, but its disk array is a reference, so two copies of a
        /// description share their disks unless the array is cloned.
        /// </summary>
        public EntireComputerInf_Interop volsInfo_cs;
        public IRInf_Interop irInf;
    }

    public struct IRPointInfo_Interop
    {
        public int irStateType;
        public string irStateDesc;
        public uint irStateId;
    }

    public struct ProjectHistory_Interop
    {
        public ulong runTimeStamp;      // FILETIME
        public int nIncrenemtal;        // 0 = full backup
        public IRPointInfo_Interop irPointInfo;
    }

    public struct HistoryArray_Interop
    {
        public uint arraySize;
        public ProjectHistory_Interop[] historyArray;   // oldest first
    }

    public struct ProjectFolderInfo_Interop
    {
        public string name;
    }

    public struct ProjectRestoreInfo_Interop
    {
        public ProjectDesc_Interop prjDesc;
        /// <summary>
        /// This layout is a field of its own beside prjDesc.volsInfo_cs; the two may describe
        /// different volumes.
        /// </summary>
        public EntireComputerInf_Interop volsInfo;
    }

    public struct ProjectRestoreData_Interop
    {
        public ProjectDesc_Interop prjDesc;
        public ProjectHistory_Interop lastFullVolumeBackup;
        public ulong rstTimeStamp;
        /// <summary>
        /// A second layout beside prjDesc.volsInfo_cs; code reading this record has to choose the
        /// one it means, because nothing ties the two together.
        /// </summary>
        public EntireComputerInf_Interop volsInfo_cs;
        /// <summary>
        /// The history travels inside this record with its own arraySize, which is set apart from
        /// the array it counts.
        /// </summary>
        public HistoryArray_Interop prjHistoryList;
    }

    public struct DR_SFR_Index_Info_Interop
    {
        public string indexPath;
        public ulong backup_time;
        public string newPath;
        public bool is_incremental;
        public int inc_count;
        public string[] indexPathInc;   // allocated by the caller
        public string[] newPathInc;     // allocated by the caller
        public bool bRet;
    }

    public struct SourceIndexPathArray_Interop
    {
        public string[] sourceIndexPathArray;
        /// <summary>
        /// arraySize is kept apart from the array's length, like the other counts in this file.
        /// </summary>
        public uint arraySize;
    }

    public struct BOT4_FindData_Interop
    {
        public string fileName;
        public uint nFileAttributes;
        public int componentNodeType;   // NavigateIndexNodeType
    }

    public struct ProgressInfo_Interop
    {
        public ushort progressPercent;
        public uint progressType;
        public ulong fileCopyed;
        public ulong fileRemaining;
        public ulong bytesCopyed;
        public ulong bytesRemaining;
        public ulong timeSpent;             // milliseconds
        public ulong curDiscTimeRemaining;  // seconds
        public double currentRate;          // KB/s
        public string copyFrom;
        public string copyTo;
        public string copyingFileName;
        public string copyedFileName;
        public bool isFullRestore;
    }

    public struct TaskCtlCmdData_Interop
    {
        public uint taskCtl;
        public int generalResult;
    }

    public struct TaskEnd_Interop
    {
        public int taskErr;
        public ulong totalSize;
    }

    public struct TaskException_Interop
    {
        public int exceptionErr;
        public int notifyCallbackResult;
    }

    public struct DiscSpan_Interop
    {
        public int totalDisc;
        public int needDisc;
        public int drvLetter;
        public int needBlank;
        public int isCancel;
        public ulong backupSetTime;
        public ulong remainingPartSize;
    }

    public struct DiscErase_Interop
    {
        public int drvLetter;
        public int isCancel;
        public int isChangeDisc;
    }

    public struct BootMedia_Interop
    {
        public BootMediaType_Interop mediaType;
        public string mediaVolume;
        public string mediaDesc;
    }

    public struct BootMediaArray_Interop
    {
        public BootMedia_Interop[] bootMediaArray;
    }

    public struct CreateBootMediaArg_Interop
    {
        /// <summary>
        /// The callbacks and their context are untyped pointers; C# cannot call an IntPtr directly,
        /// so it has to be turned into a delegate first, for example with
        /// Marshal.GetDelegateForFunctionPointer.
        /// </summary>
        public IntPtr noitfyFunc;
        public IntPtr notifyContext;
        public IntPtr progFunc;
        public string languageDesc;
        public string mediaVolume;
    }

    public struct BootMediaNotify_Interop
    {
        public BootMediaNotifyType_Interop notifyType;
        public int isCancel;
        public int endResult;
    }

    public struct BootMediaProgressInfo_Interop
    {
        public BootMediaProgressType_interop type;
        public int percent;
        public int isCancel;
    }

    public struct OldestRBackupSetInfo_Interop
    {
        public uint backupSetID;
        public ulong backupSetTimeStamp;
        public string destPath;
        public string netWorkUserName;
        public string netWorkPassword;
    }
}
