using System;

/// <summary>
/// File flags.
/// </summary>
public enum FileAttributeFlags : uint
{
    /// <summary>
    /// Bit values match the Win32 FILE_ATTRIBUTE constants, because they are tested against
    /// attributes returned by the index reader.
    /// </summary>
    FILE_ATTRIBUTE_READONLY = 0x00000001,
    FILE_ATTRIBUTE_HIDDEN = 0x00000002,
    FILE_ATTRIBUTE_SYSTEM = 0x00000004,
    FILE_ATTRIBUTE_DIRECTORY = 0x00000010,
    FILE_ATTRIBUTE_ARCHIVE = 0x00000020,
    FILE_ATTRIBUTE_DEVICE = 0x00000040,
    FILE_ATTRIBUTE_NORMAL = 0x00000080,
    FILE_ATTRIBUTE_TEMPORARY = 0x00000100,
    FILE_ATTRIBUTE_SPARSE_FILE = 0x00000200,
    FILE_ATTRIBUTE_REPARSE_POINT = 0x00000400,
    FILE_ATTRIBUTE_COMPRESSED = 0x00000800,
    FILE_ATTRIBUTE_OFFLINE = 0x00001000,
    FILE_ATTRIBUTE_NOT_CONTENT_INDEXED = 0x00002000,
    FILE_ATTRIBUTE_ENCRYPTED = 0x00004000,
}

namespace BOT
{
    /// <summary>
    /// Values are single bits and can be combined; bit 0x0001 is not defined.
    /// </summary>
    [Flags]
    public enum AutorunContent : int
    {
        AutorunInf = 0x0002,
        AudioCD = 0x0004,
        DVDMovie = 0x0008,
        BlankCD = 0x0010,
        BlankDVD = 0x0020,
        UnknownContent = 0x0040,
        AutoPlayPictures = 0x0080,
        AutoPlayMusics = 0x0100,
        AutoPlayMovies = 0x0200,
    }

    // compression type
    public enum COMPRESSION_TYPE
    {
        BACKUP_TYPE_FASTEST = 0,
        BACKUP_TYPE_BALANCED = 6,
        BACKUP_TYPE_SLOWEST = 9
    }

    /// <summary>
    /// DEVICE_REMOVABLE is set explicitly to 2, the same value NETWORK gets implicitly, so the two
    /// compare equal.
    /// </summary>
    public enum DEVICE_TYPE
    {   
        FIXED,
	    OPTICAL,
	    NETWORK,   
	    DEVICE_REMOVABLE = 2
    };

    public struct DiscErase
    {
        public Int32 drvLetter;
        public Boolean isCancel;
        public Boolean isChangeDisc;
    }

    /// <summary>
    /// Exchanged with the engine during multi-disc restore; isCancel records that the user
    /// cancelled a disc prompt.
    /// </summary>
    public struct DiscSpan
    {
        public Int32 totalDisc;
        public Int32 needDisc;
        public Int32 drvLetter;
        public Int32 needBlank; // 1 means need erase
        public Boolean isCancel;
        public UInt64 backupSetTime;
        public UInt64 nextPartSize;
    }

    /// <summary>
    /// strkey holds the config key of the error's message text, and nErrNum holds the BOTError
    /// value as an int.
    /// </summary>
    public struct ErrorInfo
    {
        public String strkey; //application config xml key
        public Int32 nErrNum; //error num
        public Boolean isYesNO; //yes no messagebox
        public Boolean isNeedHelp; //Need help button
    }

    /// <summary>
    /// Engine codes count down from BOTError_Base. For example, BOTError_Busy is -1000000 - 0xA =
    /// -1000010. Values are passed across the engine boundary as numbers, so existing ones must
    /// never change.
    /// </summary>
    public enum BOTError : int
    {
        BOTError_Success = 0x00000000,
        BOTErrors_SUCCEED = BOTError_Success,
        BOT_SUCCESS = BOTError_Success,
        BOT_ERR_SUCCESS = BOTError_Success,
        BOT_EC_SUCCESS = BOTError_Success,
        BOTError_NoError = BOTError_Success,
        UTL_OK = BOTError_Success,
        //component related error
        BOTError_Base = -1000000,
        BOTError_NotImplemented = unchecked((int)(BOTError_Base - 1)),
        BOTError_InitChangeJournalFail = unchecked((int)(BOTError_Base - 2)),
        BOTError_DestinationExist = unchecked((int)(BOTError_Base - 3)),
        BOTError_NoFolderOrFile = unchecked((int)(BOTError_Base - 4)),
        BOTError_NoPathInLookupTable = unchecked((int)(BOTError_Base - 5)),
        BOTError_InitShadowCopyFail = unchecked((int)(BOTError_Base - 6)),
        BOTError_MountShadowCopyFail = unchecked((int)(BOTError_Base - 7)),
        BOTError_AlreadyExist = unchecked((int)(BOTError_Base - 8)),
        BOTError_DestinationNotExist = unchecked((int)(BOTError_Base - 9)),
        BOTError_Busy = unchecked((int)(BOTError_Base - 0xA)),
        BOTError_BackupSourceNotExist = unchecked((int)(BOTError_Base - 0xB)),
        BOTError_BackupFromNetworkIsNotAllowed = unchecked((int)(BOTError_Base - 0xC)),

        BOTError_RestoreSourceNotExist = unchecked(BOTError_Base - 0xD),
        BOTError_CONNECTNETWORKFAIL = unchecked(BOTError_Base - 0xE),
        BOTError_UnknownUser = unchecked(BOTError_Base - 0xF),

        //engine and client related error
        BOTError_Cancelled = unchecked((int)(BOTError_Base - 0x1E)),
        BOTERROR_USERCANCEL = BOTError_Cancelled,
        BOTError_SupportOneFlowOnly = unchecked((int)(BOTError_Base - 0x1F)),

        /// <summary>
        /// Decimal offsets here, for example 100 gives -1000100, sit between the hexadecimal groups
        /// above and below.
        /// </summary>
        BOTError_InvalidParameters = unchecked((int)(BOTError_Base - 100)),
        BOTError_BadIndex = unchecked((int)(BOTError_Base - 101)),
        BOTError_NotEnoughSpace = unchecked((int)(BOTError_Base - 102)),
        BOTError_ReadRestoreSourceFail = unchecked((int)(BOTError_Base - 103)),
        BOTError_CreateFolderFail = unchecked((int)(BOTError_Base - 104)),
        BOTError_RestoreWriteFail = unchecked((int)(BOTError_Base - 105)),
        BOTError_ReadStreamFromBackupSetFail = unchecked((int)(BOTError_Base - 106)),
        BOTError_WriteStreamToFileFail = unchecked((int)(BOTError_Base - 107)),
        BOTError_DiscIsNotWritable = unchecked((int)(BOTError_Base - 108)),
        BOTError_DiscIsNotBlank = unchecked((int)(BOTError_Base - 109)),
        BOTError_DiscOpenFail = unchecked((int)(BOTError_Base - 110)),
        BOTError_OnlySupportOneDisc = unchecked((int)(BOTError_Base - 111)),
        BOTError_DiscSpan = unchecked((int)(BOTError_Base - 112)),
        /// <summary>
        /// Offset 114 is not assigned.
        /// </summary>
        BOTError_NoChangeFileFound = unchecked((int)BOTError_Base - 113),
        BOTError_NoFileFound = unchecked((int)BOTError_Base - 115),
        BOTError_CreateFileFail = unchecked((int)BOTError_Base - 116),
        BOTError_FileIsLargeForFAT = unchecked((int)BOTError_Base - 117),
        /*  project related error */
        BOTError_NoActiveProject = unchecked(BOTError_Base - 0xca), /* no active project */
        BOTError_BadProjectHistory = unchecked(BOTError_Base - 0xcb),/* can't create project or open project history  */
        BOTError_NoActiveTask = unchecked(BOTError_Base - 0xcc), /* no active task */
        BOTERROR_TASK_REMOVED = BOTError_NoActiveTask,

        BOTError_BadClientSession = unchecked(BOTError_Base - 0xc8), /* logic error, use a client session which is not initialized */
        BOTERROR_SERVERCLOSED = BOTError_BadClientSession,
        BOTError_BadResponse = unchecked(BOTError_Base - 0xc9),      /* when control the engine, the engine response is not resolved */

        /* Backup related error */
        BOTError_SIBReadSourceDrive = unchecked(BOTError_Base - 0x12C), /* Read Source Error from backup */
        BOTError_SIBCacheFull = unchecked(BOTError_Base - 0x12D), /* Local Cache File be full */
        BOTError_SIBWrite2DestFile = unchecked(BOTError_Base - 0x12E),/* Write File to Destination Fail because HD full or other errors */
        BOTError_SIBWrite2Media = unchecked(BOTError_Base - 0x12F), /* Write File Error to CD/DVD or other media */
        BOTError_SIBCreateBootDisc = unchecked(BOTError_Base - 0x130), /* Create Boot Disc Error */
        BOTError_SIBDriveUnavailable = unchecked(BOTError_Base - 0x131), /* Backup drive can not be lock when save file (eg: the backup is a share drive and other users are using it now) */
        BOTError_SIBUserCancel = unchecked(BOTError_Base - 0x132),/* backup canceled */
        BOTError_SIBTargetNotExist = unchecked(BOTError_Base - 0x133),

        BOTError_SIBDynamicDisk = unchecked(BOTError_Base - 0x134), /* Volume is dynamic disk */
        BOTError_SIBDiskSupport = unchecked(BOTError_Base - 0x135), /* Drive Can not be backuped */
        BOTError_SIBBackupToSameVolume = unchecked(BOTError_Base - 0x136), /* backup to same volume, the target have the same volume id */
        BOTError_SIBWindowsInstalltion = unchecked(BOTError_Base - 0x137),
        BOTError_SIBDestinationSpace = unchecked(BOTError_Base - 0x138),
        BOTError_SIBPromptNewMedia = unchecked(BOTError_Base - 0x139), /* DVD, BD, CD */
        BOTError_SIBSpanPromptNewMedia = unchecked(BOTError_Base - 0x13A), /* echo status that the backup set file exceed current disc, it will save to next medias. */
        BOTError_SIBBackupSourceChanged = unchecked(BOTError_Base - 0x13B), /* the source that backup is changed */
        BOTError_SIBBackupUpdateProject = unchecked(BOTError_Base - 0x13C), /* the project should update because of the backup update */
        BOTERROR_TAPE_NOT_ENOUGH = unchecked(BOTError_Base - 0x13D), /* no code in the UI shows its value; the next free backup code */

        /* Restore related error */
        BOTError_SIBSrcImageNotExist = unchecked(BOTError_Base - 0x15E), /* file to be restore no longer exist in backup set file */
        BOTError_SIBIncorrectDisc = unchecked(BOTError_Base - 0x15F), /* restore error because the disc insert is incorrect */
        BOTError_SIBSrcFSUnknown = unchecked(BOTError_Base - 0x160), /* volume backup set file,restore the data to different file system, user cancel the operation because the destination not exist a file system, because the source file system is unknown. */
        BOTError_SIBAVRDisallow = unchecked(BOTError_Base - 0x161), /* restore fail because an antivirus program or another program is possibly interfering with the restore operation  */
        BOTError_SIBRestoreToSameVolume = unchecked(BOTError_Base - 0x162), /* restore to same volume, the target have the same volume id */
        BOTError_SIBPartitionLogic = unchecked(BOTError_Base - 0x163), /* destination space is too small for restore */
        BOTError_SIBPartitionLogicWarn = unchecked(BOTError_Base - 0x164), /* destination space is too small for restore without logic disk support */
        BOTError_SIBCheckDataOnDest = unchecked(BOTError_Base - 0x165),/* there is file/folder on destination, user can't do this  */
        BOTError_SIBFAT16Warn = unchecked(BOTError_Base - 0x166), /* destination file path name is too long for fat 16, need cut off */
        BOTError_SIBFAT32Warn = unchecked(BOTError_Base - 0x167), /* destination file path name is too long for fat 32, need cut off */
        BOTError_SIBFAT64Warn = unchecked(BOTError_Base - 0x168), /* destination file path name is too long for fat 64, need cut off */

        /* Boot Disc error */
        BOTError_BadInstallPackage = unchecked(BOTError_Base - 0x1F4), /* some files for create boot disc is missing */
        BOTError_BurnBootDiscFailed = unchecked(BOTError_Base - 0x1FE), /* burn boot disc to media failed */
        BOTError_BootDiscOpenDeviceFailed = unchecked(BOTError_Base - 0x1FF),  /* open device to burn boot disc failed */
        BOTError_BootDiscCancel = unchecked(BOTError_Base - 0x200), /* cancel create boot disc */
        BOTError_CallIrCOMObjectFailed = unchecked(BOTError_Base - 0x202), /* create irCommon object failed */
        BOTError_RestoreOSNotSupport = unchecked(BOTError_Base - 0x203), /* boot may failed after restore because OS changed */

        /// <summary>
        /// UI codes use a separate base that is 100000 below the engine base, so the two ranges
        /// cannot overlap.
        /// </summary>
        BOTError_UI_Base = -1100000,
        BOTError_InitEningeFail = unchecked(BOTError_UI_Base - 0x1),
        BOTError_ServiceIsNotOK = unchecked(BOTError_UI_Base - 0x2),
        BOTError_LastRunCanceled = unchecked(BOTError_UI_Base - 0x3),      /* The last backup or restore is canceled by user, ask user to next step or not */
        /// <summary>
        /// -1100000 - 4 = -1100004. The wizard shows this code itself after a cancelled
        /// disaster-recovery index lookup.
        /// </summary>
        BOTError_RestoreCanceled = unchecked((int)BOTError_UI_Base - 0x4) /* when cancel restore, show this error if return success, this meants that it will not show the result. */,
    }

    #region source
    /// <summary>
    /// Bit flags stored as a ulong; a user's choice is the OR of the chosen categories.
    /// </summary>
    public enum CategoryType : ulong
    {
        CATEGORY_EMAIL = 0x00000001,
        CATEGORY_FINANCIAL = 0x00000002,
        CATEGORY_MUSIC = 0x00000004,
        CATEGORY_PHOTO = 0x00000008,
        CATEGORY_PRODUCTIVITY = 0x00000010,
        CATEGORY_VIDEOTV = 0x00000020,

        /// <summary>
        /// 0x3D is the OR of EMAIL, MUSIC, PHOTO, PRODUCTIVITY and VIDEOTV.
        /// </summary>
        CATEGORY_ALL = 0x0000003D,
    }
    #endregion source
}
