namespace BOTEngineWrapper
{
    /// <summary>
    /// Stored in ProjectDesc_Interop.projType. The UI names one type several ways; each alias
    /// equals the first name of its group so a value set under one name reads the same under
    /// the others. 1 and 3 are disaster-recovery types, 5 is the IR project.
    /// </summary>
    public enum ProjectType_Interop
    {
        prjtype_undefined = 0,

        EntireComputer = 1,
        PROJECTTYPE_ONECLICKCOMPUTERBACKUP = EntireComputer,
        enumComputer = EntireComputer,

        FilesAndFolders = 2,
        PROJECTTYPE_FFULLBACKUP = FilesAndFolders,
        enumFile = FilesAndFolders,

        // The disaster-recovery page is the one opened with PRJ_ALL.
        DisasterRecovery = 3,
        PROJECTTYPE_NORMALCOMPUTERBACKUP = DisasterRecovery,
        NDP_DR = DisasterRecovery,
        PRJ_ALL = DisasterRecovery,

        AdvancedFilesAndFolders = 4,
        PROJECTTYPE_NORMALFILEBACKUP = AdvancedFilesAndFolders,
        NDP_ONLINE_BACKUP = AdvancedFilesAndFolders,

        ImageRecovery = 5,
        PROJECT_TYPE_IR = ImageRecovery,
        enumRecovery = ImageRecovery,
        PT_RESTORE_POINT = ImageRecovery,

        PRJ_SNAPSHOT_MYDATAFILES = 6,
    }

    /// <summary>
    /// The same project types as ProjectType_Interop, under the names the restore list uses.
    /// </summary>
    public enum PROJECT_TYPE
    {
        BOT_ENTIRECOMPUTERDRTYPE = (int)ProjectType_Interop.EntireComputer,
        BOT_ENTIRECOMPUTERTYPE = (int)ProjectType_Interop.FilesAndFolders,
        BOT_SYSTEMSTATEDRTYPE = (int)ProjectType_Interop.DisasterRecovery,
        BOT_SYSTEMSTATETYPE = (int)ProjectType_Interop.AdvancedFilesAndFolders,
        BOT_IRPROJECTTYPE = (int)ProjectType_Interop.ImageRecovery,
    }

    /// <summary>
    /// Stored in ProjectDesc_Interop.scheduleType; 0 means not scheduled.
    /// </summary>
    public enum ProjectScheduleType_Interop
    {
        ProjectScheduleType_NotYetSet_Interop = 0,

        ProjectScheduleType_Once_Interop = 1,
        PST_RunOnce = ProjectScheduleType_Once_Interop,
        BOT_PRJ_SCHEDULER_TYPE_RUNONCE = ProjectScheduleType_Once_Interop,

        ProjectScheduleType_Daily_Interop = 2,
        PST_Daily = ProjectScheduleType_Daily_Interop,

        ProjectScheduleType_Weekly_Interop = 3,
        PST_Weekly = ProjectScheduleType_Weekly_Interop,
        BOT_PRJ_SCHEDULER_TYPE_WEEKLY = ProjectScheduleType_Weekly_Interop,

        ProjectScheduleType_Monthly_Interop = 4,
        PST_Monthly = ProjectScheduleType_Monthly_Interop,
        BOT_PRJ_SCHEDULER_TYPE_MONTHLY = ProjectScheduleType_Monthly_Interop,

        ProjectScheduleType_Advanced_Interop = 5,
        PST_Detailed = ProjectScheduleType_Advanced_Interop,
        BOT_PRJ_SCHEDULER_USER_DEFINED = ProjectScheduleType_Advanced_Interop,
    }

    public enum ScheduleType_Interop
    {
        SCHEDULE_TYPE_NONE = (int)ProjectScheduleType_Interop.ProjectScheduleType_NotYetSet_Interop,
        SCHEDULE_TYPE_RUN_ONCE = (int)ProjectScheduleType_Interop.ProjectScheduleType_Once_Interop,
    }

    /// <summary>
    /// Stored in ProjectDesc_Interop.incrementalType; 0 is the default.
    /// </summary>
    public enum ProjectIncrementalType_Interop
    {
        ProjectIncrementalType_Full = 0,
        ProjectIncrementalType_FULL_Interop = ProjectIncrementalType_Full,

        ProjectIncrementalType_Incremental = 1,
        ProjectIncrementalType_INCREMENTAL_Interop = ProjectIncrementalType_Incremental,
    }

    public enum ActionType
    {
        ACTION_BACKUP = 0,
        BACKUP = ACTION_BACKUP,

        ACTION_RESTORE = 1,
        ActionType_Recover = ACTION_RESTORE,

        ACTION_VERIFY = 2,

        ACTION_FREESPACE = 3,
        FREE_DISK_SPACE = ACTION_FREESPACE,

        BOT_IR = 4,
        BOT_DR_BOOT_CDISO = 5,
    }

    /// <summary>
    /// Ids for CallerWrapper.SetNotifyFunction. NotifyActionType shares this id space.
    /// </summary>
    public enum BOTCallbackFuncType
    {
        CBT_TASK_END = 1,
        CBT_ON_ERROR = 2,
        CBT_DISC_SPAN = 3,
    }

    public enum NotifyActionType
    {
        NOTIFY_DISC_ERASE = 4,
    }

    /// <summary>
    /// TaskCtlCmdData_Interop.taskCtl and ControlProject actions; 1 starts a task.
    /// </summary>
    public enum CTLACT
    {
        TASK_CTL_RUN = 1,
    }

    public enum TASK_CTL_TYPE
    {
        TASK_CTL_CANCEL = 2,
    }

    /// <summary>
    /// Values of ProgressInfo_Interop.progressType, the same field STEP_TYPE and the literals 6
    /// (verify phase of a full restore) and 7 (incremental verify) are tested against.
    /// </summary>
    public enum ProgressType
    {
        PT_INIT = 0,
        PT_SCANNING_SOURCE = 1,
    }

    public enum STEP_TYPE
    {
        STEP_VERIFY = 7,
        STEP_NEED_NEW_MEDIA = 8,
    }

    public enum SERVER_ST
    {
        SERVER_ST_RUNNING = 1,
    }

    /// <summary>
    /// Values of DiscSpan_Interop.needDisc that name no disc number.
    /// </summary>
    public enum DS_SPAN_STAT_INFO
    {
        DS_INVALID_SPAN_NUM = -1,
        DS_INVALID_SPAN_NUM_PRE_INC = -2,
        DS_VALID_SPAN_FOR_SET = -3,
    }

    public enum USER_CHOICE_DISC_SPACE
    {
        USER_CHOICE_DS_CONTINUE = 0,
        USER_CHOICE_DS_CANCEL = 1,
    }

    public enum ReturnType
    {
        RT_Cancel = 2,
        RT_Yes = 6,
    }

    public enum NavigateIndexNodeType
    {
        BOT4NIT_FOLDER = 0,
        BOT4NIT_FULL_FILE = 1,
        BOT4NIT_INCREMENTAL_FILE = 2,
    }

    public enum BootMediaType_Interop
    {
        OPTICAL_BM_Interop = 0,
        BOOT_WRITABLE_OPTICAL = OPTICAL_BM_Interop,
    }

    public enum BootMediaNotifyType_Interop
    {
        bootmedia_verify_erase = 0,
        bootmedia_can_not_write = 1,
        bootmedia_end = 2,
    }

    public enum BootMediaProgressType_interop
    {
        bootmediaprog_erase = 0,
        bootmediaprog_copy = 1,
    }

    public enum ShutDownPCType_Interop
    {
        NONE = 0,
    }

    /// <summary>
    /// The network row is item 2 of the destination list.
    /// </summary>
    public enum ProjectDestinationType_Interop
    {
        BOT_PRJ_DESTINATION_REMOTE_PATH = 2,
    }
}
