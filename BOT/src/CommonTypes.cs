using System;
using System.Collections;
using BOTEngineWrapper;

namespace BOT
{
    /// <summary>
    /// Progress of the running task: the engine's record in info, and what ActionProgress works
    /// out from it.
    /// </summary>
    public struct ProgressInfo
    {
        public ProgressInfo_Interop info;
        public bool KnowTimeRemaining;
        public string strCurRate;
        public TimeSpan tmRemaining;
        public TimeSpan tmCurDiscRemaining;
        public TimeSpan dtTimeSpent;
    }

    /// <summary>
    /// Projected number of discs of each kind.
    /// </summary>
    public class DiscCount
    {
        public long lDVDCnt;
        public long lDVD9Cnt;
        public long lBDCnt;
        public long lHDCnt;

        public void Clear()
        {
            lDVDCnt = 0;
            lDVD9Cnt = 0;
            lBDCnt = 0;
            lHDCnt = 0;
        }
    }

    public struct DRPartitionSize
    {
        public ulong partionUsedSize;
        public ArrayList excludefolderList;
        public ulong excludefolderSize;
    }

    public struct tagNetworkpath
    {
        public string RemotePath;
        public string UserName;
        public string Password;
    }

    public struct tagRestoreDestination
    {
        public string strRestoreDestination;
        public bool bOriginalLocation;
        public bool bOverwrite;
    }

    public enum RESTORE_TYPE
    {
        RESTORE_TYPE_COMPUTER,
        RESTORE_TYPE_HARDDRIVE,
        RESTORE_TYPE_PARTITION,
        RESTORE_TYPE_FILEFOLDER,
        RESTORE_TYPE_FREESPACE,
        RESTORE_TYPE_SERVER
    }

    /// <summary>
    /// What to do with the computer after a backup; the same numbers as BackupSummary's Shutdown
    /// (0 nothing).
    /// </summary>
    public enum ShutdownPCType
    {
        ShutdownComputer = 1,
        SleepComputer = 2,
        HibernateComputer = 3,
        RebootPC = 4
    }

    public enum QueryIrPointsType
    {
        queryRestorable = 2
    }

    public enum PROJ_TYPE
    {
        proj_ir = (int)ProjectType_Interop.ImageRecovery
    }
}
