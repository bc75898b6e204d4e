/*
 * Supplies the WPF view-side pieces of a backup tool. ProjectRunState writes a project's last-run,
 * next-run, schedule and destination state into text blocks it is handed. A tree of check-box view
 * models spreads checked state down to children and up to parents as a partial state, and its root
 * node also pushes selection onto a disk list. ErrorArray is a singleton table from BOTError codes
 * to resource-string keys, and the rest are restore-type tiles with their collection and a modal
 * message dialog. Error codes travel from ProjectRunState through CommonDialog.ShowErrorMessage
 * into ErrorArray, which picks the message key that is then resolved through Application.Current.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace BOT
{
    /// <summary>
    /// Holds references to one project's status text blocks and rewrites them from a ProjectInfo;
    /// SetControl must run before any Update method, since every control field starts null.
    /// </summary>
    public class ProjectRunState
    {
        TextBlock tbLastRunTime;
        TextBlock tbNextRun;
        TextBlock tbScheduleType;
        TextBlock tbDest;
        TextBlock tbDestLostTip;
        TextBlock tbScheduleTitle;
        TextBlock tbLastRunState;
        Hyperlink hlLastRunState;
        TextBlock tbLastRunFailed;

        /// <summary>
        /// The last ProjectInfo shown; SetLastRunState edits its error code and
        /// GetLastRunStateDetail reads it, so it must be set before either runs.
        /// </summary>
        ProjectInfo curProjectInfo;

        public ProjectRunState()
        {
        }
        /// <summary>
        /// Only stores the given controls; the ref parameters are read but never written back, so
        /// the callers' variables stay unchanged.
        /// </summary>
        public void SetControl(ref TextBlock tbLastRunTime, ref TextBlock tbNextRun, ref TextBlock tbScheduleType, ref TextBlock tbDest, ref TextBlock tbScheduleTitle, ref TextBlock tbLastRunState, ref Hyperlink hlLastRunState, ref TextBlock tbLastRunFailed, ref TextBlock tbDestLostTip)
        {
            this.tbLastRunTime = tbLastRunTime;
            this.tbNextRun = tbNextRun;
            this.tbScheduleType = tbScheduleType;
            this.tbDest = tbDest;
            this.tbScheduleTitle = tbScheduleTitle;
            this.tbLastRunState = tbLastRunState;
            this.hlLastRunState = hlLastRunState;
            this.tbLastRunFailed = tbLastRunFailed;
            this.tbDestLostTip = tbDestLostTip;
        }
        /// <summary>
        /// Shows the last run time in local form, then the next run text, then the success or
        /// failure state. A parse failure on the time is swallowed and leaves the previous time
        /// text in place, but the remaining steps still run.
        /// </summary>
        public void UpdateRunTimeFromEngine(ProjectInfo projectInfo)
        {
            try
            {
                // The "never run" text, null and empty are shown as they are, since none of them
                // is a parseable time.
                if (projectInfo.prjDesc.lastRunTime == (Application.Current.Resources["strLastRunNever"] as string) || 
                    projectInfo.prjDesc.lastRunTime == null || 
                    projectInfo.prjDesc.lastRunTime == "")
                {
                    tbLastRunTime.Text = projectInfo.prjDesc.lastRunTime;
                }
                else
                {
                    // DateTime.Parse gives an unspecified kind for text without a zone, and
                    // ToLocalTime treats that as UTC; format "g" gives short date plus short time
                    // in the current culture.
                    DateTime utcTime = DateTime.Parse(projectInfo.prjDesc.lastRunTime);
                    DateTime localTime = utcTime.ToLocalTime();
                    tbLastRunTime.Text = localTime.ToString("g");
                }
            }
            catch
            {
            }
            tbNextRun.Text = projectInfo.prjDesc.nextRunTime;
            // Must be assigned before SetLastRunState, which rewrites the error code through this
            // field; here it is the same object as projectInfo.
            curProjectInfo = projectInfo;
            SetLastRunState(projectInfo);
        }
        /// <summary>
        /// Replaces the next-run text with the running label; the next UpdateRunTimeFromEngine
        /// overwrites it again.
        /// </summary>
        public void UpdateIsRunningState()
        {
            tbNextRun.Text = Application.Current.Resources["strRunning"] as string;
        }
        /// <summary>
        /// Full refresh: run times and state first, then destination, schedule type, the
        /// scheduling-or-reminder title chosen by whether the destination is optical, and the
        /// missing-destination tip.
        /// </summary>
        public void UpdateUIFromEngine(ProjectInfo projectInfo)
        {
            UpdateRunTimeFromEngine(projectInfo);
            tbDest.Text = projectInfo.prjDesc.destination;
            tbScheduleType.Text = projectInfo.strScheduleType;
            tbScheduleTitle.Text = UIUtils.GetSchedulingOrReminderstring(projectInfo.IsOpticalDest);
            UpdateDeviceChange(projectInfo);
        }
        /// <summary>
        /// The tip is hidden for optical and remote destinations without checking the path, and for
        /// other destinations only when the path exists; otherwise it is shown.
        /// </summary>
        public void UpdateDeviceChange(ProjectInfo projectInfo)
        {
            if (projectInfo.IsOpticalDest || projectInfo.IsRemotePath() || FileOperate.IsPathExists(projectInfo.prjDesc.destination))
            {
                tbDestLostTip.Visibility = Visibility.Collapsed;
            }
            else
            {
                tbDestLostTip.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Chooses between showing the run time on success and a canceled or failed label in its
        /// place.
        /// </summary>
        void SetLastRunState(ProjectInfo projectInfo)
        {
            // Zero means the last run succeeded. In that case the run time is shown and the state
            // lines are hidden or emptied.
            if (projectInfo.prjDesc.lastRunErrorCode == 0)
            {
                tbLastRunState.Visibility = Visibility.Collapsed;
                tbLastRunFailed.Text = string.Empty;
                tbLastRunTime.Visibility = Visibility.Visible;
            }
            else
            {
                string strLastRunState = null;
                // User cancel, cancel and "no changed file found" all count as canceled rather
                // than failed.
                if (projectInfo.prjDesc.lastRunErrorCode == (int)BOTError.BOTError_SIBUserCancel ||
                    projectInfo.prjDesc.lastRunErrorCode == (int)BOTError.BOTError_Cancelled ||
                    projectInfo.prjDesc.lastRunErrorCode == (int)BOTError.BOTError_NoChangeFileFound)
                {
                    strLastRunState = Application.Current.TryFindResource("strCanceled") as string;
                    if ((projectInfo.prjDesc.lastRunErrorCode == (int)BOTError.BOTError_SIBUserCancel ||
                        projectInfo.prjDesc.lastRunErrorCode == (int)BOTError.BOTError_Cancelled))
                    {
                        // The two cancel codes are rewritten to LastRunCanceled, so the detail
                        // dialog shows ErrorArray's text for LastRunCanceled; NoChangeFileFound
                        // keeps its own code and message.
                        curProjectInfo.prjDesc.lastRunErrorCode = (int)BOTError.BOTError_LastRunCanceled;
                    }
                    tbLastRunState.Visibility = Visibility.Visible;
                }
                else
                {
                    // Every other nonzero code is shown as failed, with the code kept for the
                    // detail dialog.
                    strLastRunState = Application.Current.TryFindResource("strFailed") as string;
                }
                tbLastRunFailed.Text = strLastRunState;
                tbLastRunState.Visibility = Visibility.Visible;
                // The state label takes the place of the run time; the hidden time text is still
                // used as the first line of the detail dialog.
                tbLastRunTime.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Opens the error dialog with the last-run time text as its first line and the message for
        /// the stored error code under it, e.g. code NotEnoughSpace adds the text for
        /// "strBOTError_NotEnoughSpace". Needs curProjectInfo set by an earlier update.
        /// </summary>
        public void GetLastRunStateDetail()
        {
            CommonDialog.ShowErrorMessage(tbLastRunTime.Text, curProjectInfo.prjDesc.lastRunErrorCode, Application.Current.MainWindow);
        }
        /// <summary>
        /// Shows the running label, runs the backup through oneBackup, then refreshes from its
        /// projectInfo; the running label stays until RunNow returns.
        /// </summary>
        public void RunNow(ref MyOneBackup oneBackup)
        {
            UpdateIsRunningState();
            oneBackup.RunNow();
            UpdateRunTimeFromEngine(oneBackup.projectInfo);
        }
        
    }
    /// <summary>
    /// Base view model for a check-box tree node: tracks expansion, selection and a three-state
    /// check, and raises PropertyChanged for bindings.
    /// </summary>
    public class TreeViewItemViewModel : INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// True, false, or null for a node whose subtree is only partly checked.
        /// </summary>
        protected Nullable<bool> _isChecked = false;
        ObservableCollection<TreeViewItemViewModel> _children;
        public TreeViewItemViewModel _parent;
        /// <summary>
        /// One shared placeholder child, recognized by reference, that marks a node whose real
        /// children are not loaded yet.
        /// </summary>
        private static TreeViewItemViewModel DummyChild = new TreeViewItemViewModel();
        bool _isExpanded;
        protected bool _isSelected;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// With lazyLoadChildren, the placeholder gives the node one child, so a TreeView shows it
        /// as expandable before LoadChildren has run.
        /// </summary>
        protected TreeViewItemViewModel(TreeViewItemViewModel parent, bool lazyLoadChildren)
        {
            _parent = parent;
            _children = new ObservableCollection<TreeViewItemViewModel>();

            if (lazyLoadChildren)
                _children.Add(DummyChild);
        }

        // This is used to create the DummyChild instance.
        TreeViewItemViewModel()
        {
        }

        #endregion Constructors

        #region EntireComputer Path

        public ObservableCollection<TreeViewItemViewModel> Children
        {
            get
            {
                return _children;
            }
        }

        /// <summary>
        /// True only while the placeholder is the single child, that is, before LoadChildren has
        /// run.
        /// </summary>
        public bool HasDummyChild
        {
            get
            {
                return this.Children.Count == 1 && this.Children[0] == DummyChild;
            }
        }

        /// <summary>
        /// Expanding also expands every ancestor. The lazy load runs on any set while the
        /// placeholder is present, including a set to false.
        /// </summary>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (value != _isExpanded)
                {
                    _isExpanded = value;
                    this.OnPropertyChanged("IsExpanded");
                }

                // Expand all the way up to the root.
                if (_isExpanded && _parent != null)
                    _parent.IsExpanded = true;

                // Lazy load the child items, if necessary.
                if (this.HasDummyChild)
                {
                    // The placeholder is removed before LoadChildren so it is not mixed with the
                    // loaded children and HasDummyChild turns false, which makes the load happen
                    // once.
                    this.Children.Remove(DummyChild);
                    this.LoadChildren();
                }
            }
        }

        /// <summary>
        /// Selection and check move together: selecting checks the node and deselecting unchecks
        /// it, which then cascades as IsChecked does.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value != _isSelected)
                {
                    _isSelected = value;
                    this.IsChecked = value;
                    this.OnPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Checked state spreads down with definite values and up only as a change to null.
        /// Example: with root, folder and file all true, unchecking the file sets the folder to
        /// null, and the folder's own setter then sets the root to null; checking the file again
        /// restores neither.
        /// </summary>
        public virtual Nullable<bool> IsChecked {
            get { return _isChecked; }
            set
            {
                if (value != _isChecked)
                {
                    _isChecked = value;
                    OnPropertyChanged("IsChecked");

                    // A definite value is pushed to every child, and each child's setter does the
                    // same, so the whole subtree ends up with this value. Null leaves the children
                    // as they are.
                    if (value != null)
                    {
                        foreach (TreeViewItemViewModel child in Children)
                            child.IsChecked = value;
                    }

                    // if the status is changed when selected by user, we need to update the parent status.
                    if (value == false || value == null)
                    {
                        // Only a fully checked parent becomes partial; a parent already false or
                        // null is left alone, which ends the upward walk.
                        if (_parent != null && _parent.IsChecked == true)
                        {
                            _parent.IsChecked = null;
                            _parent.OnPropertyChanged("IsChecked");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overridden by nodes that fill Children; called from IsExpanded while the placeholder is
        /// present. The base does nothing.
        /// </summary>
        protected virtual void LoadChildren()
        {
        }

        /// <summary>
        /// Read-only view of the parent; null for a root.
        /// </summary>
        public TreeViewItemViewModel Parent
        {
            get { return _parent; }
        }

        #endregion Folder Path

        #region Notify
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public so a child can raise the parent's notification, as the IsChecked setter does.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion Notify
    }

    /// <summary>
    /// Represents the root "Entire Computer" folder path.
    /// </summary>
    class EntireComputerViewModel : TreeViewItemViewModel
    {
        #region private variable
        /// <summary>
        /// Source model of the root node; its IsSelected is cleared when this node is unchecked
        /// under a fully checked parent.
        /// </summary>
        readonly DiskWrap.EntireComputer _entireComputer;
        /// <summary>
        /// Disks shown as children; each one's IsSelected follows this node's definite check value.
        /// </summary>
        DiskWrap.ListDisk _listDisk;
        #endregion

        #region Constructors

        /// <summary>
        /// Builds the root with no parent and no placeholder, then loads the disk children at once
        /// rather than on expansion.
        /// </summary>
        public EntireComputerViewModel(DiskWrap.EntireComputer entireComputer, ref DiskWrap.ListDisk listDisk)
            : base(null, false)
        {
            _entireComputer = entireComputer;
            _listDisk = listDisk;
            LoadChildren();
        }
        #endregion Constructors
        // UI Display Name
        public string ShowName
        {
            get { return _entireComputer.ShowName; }
        }
        // Size of the computer
        public string FormattedSize
        {
            get { return _entireComputer.FormattedSize; }
        }
        /// <summary>
        /// Same downward cascade as the base, plus writing the definite value into every disk's
        /// IsSelected. Unlike the base, null leaves the parent alone, and only false turns a fully
        /// checked parent partial and clears the entire-computer selection.
        /// </summary>
        public override Nullable<bool> IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (value != _isChecked)
                {
                    _isChecked = value;
                    OnPropertyChanged("IsChecked");
                    if (value != null)
                    {
                        foreach (TreeViewItemViewModel child in Children)
                            child.IsChecked = value;
                        
                        // Child view models and the disk list are updated separately, so both
                        // follow a definite value; null leaves both as they were.
                        foreach (DiskWrap.Disk disk in _listDisk)
                            disk.IsSelected = (bool)value;
                    }
             
                    // if the status is changed when selected by user, we need to update the parent status and this(entire computer) status.
                    if ((value != null) && (value == false))
                    {
                        if (_parent != null && _parent.IsChecked == true)
                        {
                            _parent.IsChecked = null;
                            _entireComputer.IsSelected = false;
                        }
                    }
                }            
            }
        }

        /// <summary>
        /// Fills the size figures from the shared volume totals, adds one DiskViewModel per disk,
        /// then expands and applies the saved selection.
        /// </summary>
        protected override void LoadChildren()
        {
            _entireComputer.Size = DiskWrap.ListDisk.volsInfo_cs.nPCTotalBytes;
            // Free space is total minus used, e.g. 500 GB total and 200 GB used gives 300 GB free.
            _entireComputer.FreeSpace = _entireComputer.Size - DiskWrap.ListDisk.volsInfo_cs.nPCUsedTotalBytes;
            // Each disk node is given this root as its parent.
            foreach (DiskWrap.Disk child in _listDisk)
                this.Children.Add(new DiskViewModel(child, this));
            // No placeholder exists, so this only raises IsExpanded and loads nothing again; with
            // no parent, nothing above is expanded.
            this.IsExpanded = true;
            // _isChecked starts false, so a saved false changes nothing, while a saved true pushes
            // true to every disk node and to every disk's IsSelected.
            this.IsChecked = _entireComputer.IsSelected;
        }
    }



    /// <summary>
    /// Singleton map from BOTError codes to the resource-string keys used to build error messages,
    /// with a generic key as fallback.
    /// </summary>
    public class ErrorArray
    {
        /// <summary>
        /// Created once by the static initializer; the private constructor keeps other code from
        /// building a second table.
        /// </summary>
        private static readonly ErrorArray _theOneandOnly = new ErrorArray();

        /// <summary>
        /// Fills the table; ht is a field initializer, so it already exists here even though it is
        /// declared below. Hashtable.Add throws on a repeated key, so each code may be listed once,
        /// while several codes can share one key.
        /// </summary>
        private ErrorArray()
        {
            // The fallback key returned for any code not in the table.
            defalutErrorInfo.strkey = "strGenericError";
            ht.Add(BOTError.BOTError_InitChangeJournalFail, "strBOTError_InitChangeJournalFail");
            ht.Add(BOTError.BOTError_DestinationExist, "strBOTError_DestinationExist");
            ht.Add(BOTError.BOTError_NoFolderOrFile, "strBOTError_NoFolderOrFile");
            ht.Add(BOTError.BOTError_NoPathInLookupTable, "strBOTError_NoPathInLookupTable");
            ht.Add(BOTError.BOTError_InitShadowCopyFail, "strBOTError_MountShadowCopyFail");
            ht.Add(BOTError.BOTError_AlreadyExist, "strBOTError_AlreadyExist");
            ht.Add(BOTError.BOTError_NotImplemented, "strBOTError_NotImplemented");
            ht.Add(BOTError.BOTError_DestinationNotExist, "strBOTError_DestinationNotExist");
            ht.Add(BOTError.BOTError_InvalidParameters, "strBOTError_InvalidParameters");
            ht.Add(BOTError.BOTError_NotEnoughSpace, "strBOTError_NotEnoughSpace");
            ht.Add(BOTError.BOTError_DiscIsNotWritable, "strBOTError_DiscIsNotWritable");
            ht.Add(BOTError.BOTError_DiscIsNotBlank, "strBOTError_DiscIsNotBlank");
            ht.Add(BOTError.BOTError_DiscSpan, "strBOTError_DiscSpan");
            ht.Add(BOTError.BOTError_OnlySupportOneDisc, "strBOTError_OnlySupportOneDisc");
            ht.Add(BOTError.BOTError_SIBReadSourceDrive, "strBOTError_READING_SOURCE_DRIVE");
            ht.Add(BOTError.BOTError_SIBCacheFull, "strBOTError_CACHE_FULL");
            ht.Add(BOTError.BOTError_SIBWrite2DestFile, "strBOTError_WRITING_TO_FILE");
            ht.Add(BOTError.BOTError_SIBWrite2Media, "strBOTError_WRITING_TO_MEDIA");
            ht.Add(BOTError.BOTError_SIBCreateBootDisc, "strBOTError_CREATE_RECOVERY_DISC");
            ht.Add(BOTError.BOTError_SIBDriveUnavailable, "strBOTError_BACKUP");
            ht.Add(BOTError.BOTError_SIBTargetNotExist, "strBOTError_SAVEIMAGE");
            ht.Add(BOTError.BOTError_SIBDynamicDisk, "strBOTError_NOSUPPORT_FOR_DYNDISK");
            ht.Add(BOTError.BOTError_SIBDiskSupport, "strBOTError_SCSIRAID_SELECTED");
            ht.Add(BOTError.BOTError_SIBBackupToSameVolume, "strBOTError_BACKUP_TO_SAME_VOLUME");
            ht.Add(BOTError.BOTError_SIBWindowsInstalltion, "strBOTError_SYSVOLUME_NOT_IN_DRSET");
            ht.Add(BOTError.BOTError_SIBDestinationSpace, "strBOTError_DESTDRIVE_INSUFF_SPACE");
            ht.Add(BOTError.BOTError_SIBPromptNewMedia, "strBOTText_NeedMediaSupported");
            ht.Add(BOTError.BOTError_SIBSpanPromptNewMedia, "strBOTText_SpanNeedMediaSupported");
            ht.Add(BOTError.BOTError_SIBBackupSourceChanged, "strBOTError_BackupSourceNotExist");
            ht.Add(BOTError.BOTError_SIBBackupUpdateProject, "strBOTError_BackupSourceNotExist");
            ht.Add(BOTError.BOTError_SIBSrcImageNotExist, "strBOTError_INVALID_IMAGE");
            ht.Add(BOTError.BOTError_SIBIncorrectDisc, "strBOTError_FMT_INCORRECT_DISC");
            ht.Add(BOTError.BOTError_SIBSrcFSUnknown, "strBOTError_FS_UNKNOWN");
            ht.Add(BOTError.BOTError_SIBAVRDisallow, "strBOTText_SpanNeedMediaSupported");
            ht.Add(BOTError.BOTError_SIBRestoreToSameVolume, "strBOTError_RESTORE_TO_SAME_VOLUME");
            ht.Add(BOTError.BOTError_SIBPartitionLogic, "strBOTWarn_PARTITION_MISMATCH2");
            ht.Add(BOTError.BOTError_SIBPartitionLogicWarn, "strBOTWarn_PARTITION_MISMATCH");
            ht.Add(BOTError.BOTError_SIBCheckDataOnDest, "strBOTWarn_DATAERASE");
            ht.Add(BOTError.BOTError_SIBFAT16Warn, "strBOTWarn_FAT16SRC");
            ht.Add(BOTError.BOTError_SIBFAT32Warn, "strBOTWarn_FAT32SRC");
            ht.Add(BOTError.BOTError_SIBFAT64Warn, "strBOTWarn_FAT64SRC");
            ht.Add(BOTError.BOTError_BackupSourceNotExist, "strBOTError_BackupSourceNotExist");
            ht.Add(BOTError.BOTError_BackupFromNetworkIsNotAllowed, "strBOTError_BackupFromNetworkIsNotAllowed");
            ht.Add(BOTError.BOTError_ReadRestoreSourceFail, "strBOTError_READING_FROM_SOURCE");
            ht.Add(BOTError.BOTError_NoChangeFileFound, "strBOTError_NoChangeFileFound");
            ht.Add(BOTError.BOTError_NoFileFound, "strBOTError_NoFileFound");
            ht.Add(BOTError.BOTError_BadInstallPackage, "strBOTError_BadInstallPackage");
            ht.Add(BOTError.BOTError_BurnBootDiscFailed, "strBOTError_BurnBootDiscFailed");
            ht.Add(BOTError.BOTError_BootDiscOpenDeviceFailed, "strBOTError_BootDiscOpenDeviceFailed");
            ht.Add(BOTError.BOTError_BootDiscCancel, "strBOTError_OptCanceled");
            ht.Add(BOTError.BOTError_RestoreSourceNotExist, "strBOTError_RestoreSourceNotExist");
            ht.Add(BOTError.BOTError_CreateFileFail, "strBOTError_CreateFolderFail");
            ht.Add(BOTError.BOTError_BadClientSession, "strErrNoNotifyEXE");
            ht.Add(BOTError.BOTError_Cancelled, "strBOTError_OptCanceled");
            ht.Add(BOTError.BOTError_LastRunCanceled, "strBackupStateCanceled");
            ht.Add(BOTError.BOTError_CONNECTNETWORKFAIL, "strNetworkUnUsed");
            ht.Add(BOTError.BOTError_UnknownUser, "strOverwriteExistingBackups");
            ht.Add(BOTError.BOTError_FileIsLargeForFAT, "strBOTError_FileIsLargeForFAT");
            ht.Add(BOTError.BOTError_RestoreCanceled, "strBOTError_RESTORE_GENERIC");
            ht.Add(BOTError.BOTError_CallIrCOMObjectFailed, "strBOTError_RESTORE_GENERIC");
            ht.Add(BOTError.BOTError_RestoreOSNotSupport, "strErrorIRversionmismatch");
        }

        /// <summary>
        /// Returns the key for a listed code, else the generic key; e.g. NotEnoughSpace gives
        /// "strBOTError_NotEnoughSpace", and an int cast to BOTError with no entry gives
        /// "strGenericError".
        /// </summary>
        public string GetResourceKey(BOTError errorNum)
        {
            if (ht.ContainsKey(errorNum))
            {
                return (string)ht[errorNum];
            }
            return defalutErrorInfo.strkey;
        }

        public static ErrorArray TheOnly
        {
            get
            {
                return _theOneandOnly;
            }
        }

        /// <summary>
        /// Keys are boxed BOTError values, and lookups match them by enum value.
        /// </summary>
        public Hashtable ht = new Hashtable();
        /// <summary>
        /// Holds only the fallback key.
        /// </summary>
        ErrorInfo defalutErrorInfo;
    }


    /// <summary>
    /// RestoreType.xaml 的交互逻辑
    /// </summary>
    public partial class RestoreType : UserControl
    {
        /// <summary>
        /// Position of this tile's image in vecRestoreType, which is also its position in
        /// RestoreTypeCollection's source arrays.
        /// </summary>
        int nImageIndex = 0;
        /// <summary>
        /// Resource keys of the four tile images, indexed by ImageIndex.
        /// </summary>
        public string[] vecRestoreType = new string[] { "ComputerImage", "FileFolderImage", "HardDriveImage", "PartitionsImage" };

        /// <summary>
        /// The properties are set after InitializeComponent because they write straight into the
        /// named controls.
        /// </summary>
        public RestoreType(string strStepTilte, string strStepDetail, int nImageIndex)
        {
            InitializeComponent();
            TypeTilte = strStepTilte;
            TypeComment = strStepDetail;
            ImageIndex = nImageIndex;
        }

        public string TypeTilte
        {
            get { return tbTypeTitle.Text; }
            set { tbTypeTitle.Text = value; }
        }
        public string TypeComment
        {
            get { return tbTypeComment.Text; }
            set { tbTypeComment.Text = value; }
        }
        /// <summary>
        /// Setting the index also swaps the image; a value outside 0 to 3 throws from the array
        /// lookup.
        /// </summary>
        public int ImageIndex
        {
            get { return nImageIndex; }
            set
            {
                nImageIndex = value;
                SetStepImage(nImageIndex);
            }
        }
        public void SetStepImage(int nImageIndex)
        {
            // A missing resource gives null and so an empty image.
            ImageRestoreType.Source = (ImageSource)TryFindResource(vecRestoreType[nImageIndex]);
        }
    }

    /// <summary>
    /// The four restore-type tiles in fixed order, with titles and comments taken from the
    /// application's resources.
    /// </summary>
    public class RestoreTypeCollection : System.Collections.ObjectModel.ObservableCollection<RestoreType>
    {
        public RestoreTypeCollection()
            : base()
        {
            string[] strStepTilte = { 
                                    "strTextEntireComputer", 
                                    "strTextFileandFolders", 
                                    "strTextHardDrive",
                                    "strTextPartitions"};

            // Parallel to strStepTilte: entry i is the comment for title i.
            string[] strStepDetail = { 
                                    "strTextEntireComputerComment",
                                         "strTextFileandFoldersComment",
                                    "strTextHardDriveComment",
                                    "strTextPartitionsComment"};
            string strComment = null;
            string strTitle = null;
            int namei = 0;
            foreach (string namekey in strStepTilte)
            {
                strTitle = Application.Current.TryFindResource(namekey) as string;
                strComment = Application.Current.TryFindResource(strStepDetail[namei]) as string;
                // A tile whose title resource is missing is skipped; a missing comment is passed
                // on as null.
                if (strTitle != null)
                    this.Add(new RestoreType(strTitle, strComment, namei));
                // The counter advances even for skipped tiles, so each tile keeps the image of its
                // original position; if the files-and-folders title is missing, the hard drive
                // tile still gets index 2 and HardDriveImage.
                namei++;
            }

        }
    }

    /// <summary>
    /// CommonDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CommonDialog : Window
    {
        /// <summary>
        /// Application.Current cast to App, or null if the application is of another type.
        /// </summary>
        private static App MainApp
        {
            get
            {
                return Application.Current as App;
            }
        }

        private bool isShowYesAll;
        /// <summary>
        /// Setting true shows the Yes to All button; setting false does not hide it again.
        /// </summary>
        public bool IsShowYesAll
        {
            get { return this.isShowYesAll; }
            set
            {
                this.isShowYesAll = value;
                if (this.isShowYesAll == true)
                {
                    this.btn_YestoAll.Visibility = Visibility.Visible;
                }
            }
        }

        private bool isShowCancel;
        /// <summary>
        /// Setting false collapses Cancel; setting true does not make it visible again.
        /// </summary>
        public bool IsShowCancel
        {
            get { return this.isShowCancel; }
            set
            {
                this.isShowCancel = value;
                if (this.isShowCancel == false)
                {
                    this.btn_Cancel.Visibility = Visibility.Collapsed;
                }
            }
        }

        bool m_bShowYESNO = false;

        /// <summary>
        /// Common Messagebox, Show User some work was done, prompt press
        /// yes or no 
        /// </summary>
        /// <param name="titleKey">Message Title key</param>
        /// <param name="askText">Message text</param>
        /// <param name="isShowYesAll">Whether show ToAll button</param>
        /// <returns>True if pressed yes '</returns>
        public static Nullable<bool> ShowYesNoDlg(string titleKey, string askText, bool isShowYesAll, Window wndParent, bool bInfoIcon)
        {
            // The icon flag picks which of the two info images is shown.
            CommonDialog yesnoDlg = new CommonDialog(titleKey, askText, wndParent, bInfoIcon);
            yesnoDlg.IsShowYesAll = isShowYesAll;
            yesnoDlg.m_bShowYESNO = true;

            // OK and Cancel are relabeled Yes and No; the click handler still treats them as OK
            // and Cancel.
            string strYes = Application.Current.TryFindResource("strTextYES")as string;
            yesnoDlg.btn_OK.Content = strYes;

            string strNo = Application.Current.TryFindResource("strTextNO")as string;
            yesnoDlg.btn_Cancel.Content = strNo;
            yesnoDlg.ShowDialog();
            // This is true when OK, relabeled as Yes, or Yes to All was clicked. Every other way
            // of closing leaves it unset, which ShowDialog reports as false.
            return yesnoDlg.DialogResult;
        }

        /// <summary>
        /// Same dialog with bInfoIcon false, which shows imgInfoIcon2.
        /// </summary>
        public static Nullable<bool> ShowYesNoDlg(string titleKey, string askText, bool isShowYesAll, Window wndParent)
        {
            return ShowYesNoDlg(titleKey, askText, isShowYesAll, wndParent, false);
        }


        // Show user a ok cancel dialog
        /// <summary>
        /// Show User some work was done, prompt press OK or cancel
        /// </summary>
        /// <param name="titleKey">Title key</param>
        /// <param name="askText">Message text</param>
        /// <param name="isShowCancel">Show Cancel Button or not</param>
        /// <returns>True if pressed OK </returns>
        public static Nullable<bool> ShowOKCancelDlg(string titleKey, string askText, bool isShowCancel, Window wndParent)
        {
            CommonDialog dlg = new CommonDialog(titleKey, askText, wndParent);
            dlg.IsShowCancel = isShowCancel;
            // Makes OK the Enter-key button and gives it focus.
            dlg.btn_OK.IsDefault = true;
            dlg.btn_Cancel.IsDefault = false;
            dlg.btn_OK.Focus();

            dlg.ShowDialog();
            return dlg.DialogResult;
        }
        public static Nullable<bool> ShowOKCancelDlg(string titleKey, string askText, bool isShowCancel)
        {
            // A null parent makes the dialog fall back to the main window as owner.
            return ShowOKCancelDlg(titleKey, askText, isShowCancel, null);
        }
        /// <summary>
        /// Same as the four-argument form, with bIcon choosing the info image.
        /// </summary>
        public static Nullable<bool> ShowOKCancelDlg(string titleKey, string askText, bool isShowCancel, Window wndParent, bool bIcon)
        {
            CommonDialog dlg = new CommonDialog(titleKey, askText, wndParent, bIcon);
            dlg.IsShowCancel = isShowCancel;
            dlg.btn_OK.IsDefault = true;
            dlg.btn_Cancel.IsDefault = false;
            dlg.btn_OK.Focus();

            dlg.ShowDialog();
            return dlg.DialogResult;
        }

        // Show an error message
        /// <summary>
        /// Show error information till the user clicks the OK button to close it
        /// </summary>
        /// <param name="stringInfo">error information</param>
        /// <param name="errorCode">error code</param>
        /// <returns>true if pressed ok to close</returns>
        public static Nullable<bool> ShowErrorMessage(string stringInfo, int errorCode, Window wndParent)
        {
            // Uses stringInfo as plain text with the error code's message appended on a new line;
            // the dialog then shows only OK.
            CommonDialog dlg = new CommonDialog(stringInfo, errorCode, false, false, wndParent);
            dlg.IsShowCancel = false;
            dlg.ShowInTaskbar = false;
            dlg.ShowDialog();
            return dlg.DialogResult;
        }

        public static Nullable<bool> ShowErrorMessage(string errorMessage, Window wndParent)
        {
            // A null title key gives the default info title.
            CommonDialog dlg = new CommonDialog(null, errorMessage, wndParent);
            dlg.IsShowCancel = false;
            dlg.ShowInTaskbar = false;
            dlg.ShowDialog();
            return dlg.DialogResult;
        }

        /// <summary>
        /// Resolves the code through ErrorArray to a resource key, then to its text, and shows that
        /// text with only an OK button.
        /// </summary>
        public static Nullable<bool> ShowError(BOTError errorCode, Window wndParent)
        {
            string errorString = ErrorArray.TheOnly.GetResourceKey(errorCode);
            string strErrorInfo = Application.Current.TryFindResource(errorString) as string;
            return ShowErrorMessage(strErrorInfo, wndParent);
        }

        /// <summary>
        /// Parameterless form that builds only the XAML controls.
        /// </summary>
        CommonDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds a message from a text or resource key plus the text for errorCode. With isFormat
        /// the code's text fills {0}; otherwise it is appended after a line break.
        /// </summary>
        private CommonDialog(string errorKeyorString, int errorCode, bool isFormat, bool isKeyString, Window wndParent)
            : this(null, "", wndParent)
        {
            InitializeComponent();
            string strMessage = null;
            if (isKeyString)
            {
                if (errorKeyorString != null)
                    strMessage = MainApp.Resources[errorKeyorString] as string;
                // A missing or empty resource, or the generic key itself, uses the generic message
                // and turns formatting off.
                if (strMessage == null || strMessage.Length == 0 || errorKeyorString == "strGenericError")
                {
                    strMessage = MainApp.Resources["strGenericError"] as string;
                    isFormat = false;
                }
            }
            else
            {
                strMessage = errorKeyorString;
            }

            string errorString = ErrorArray.TheOnly.GetResourceKey((BOTError)errorCode);

            string strErrorInfo = Application.Current.TryFindResource(errorString) as string;
            if (isFormat)
                strMessage = string.Format(strMessage, strErrorInfo);
            else
            {
                // The literal backslash-r-backslash-n marker is added here and turned into a real
                // newline below, the same way the message texts mark line breaks.
                strMessage += "\\r\\n";
                strMessage += strErrorInfo;
            }

            // Example: text "Disk error" with code NotEnoughSpace gives "Disk error", a newline,
            // then the NotEnoughSpace resource text.
            this.tbAskText.Text = strMessage.Replace("\\r\\n", Environment.NewLine);
        }

        /// <summary>
        /// Sets owner, title and message text; the other constructors build on this one.
        /// </summary>
        private CommonDialog(string titleKey, string askText, Window wndParent)
        {
            InitializeComponent();
            try
            {
                // A null parent falls back to the main window unless this dialog is the main
                // window, since a window cannot own itself; any exception while setting Owner is
                // swallowed and the dialog stays unowned.
                this.Owner = wndParent;
                if (this.Owner == null && Application.Current.MainWindow != this)
                {
                    this.Owner = Application.Current.MainWindow;
                }
            }
            catch
            {
            }
            this.ShowInTaskbar = false;
            string title = null;
            if (titleKey != null)
                title = MainApp.Resources[titleKey] as string;
            // A missing or empty title resource falls back to the info title.
            if (title == null || title.Length == 0)
                title = MainApp.Resources["strTextInfoTitle"] as string;

            this.Title = title;
            // Turns each literal backslash-r-backslash-n in the message into a real line break.
            this.tbAskText.Text = askText.Replace("\\r\\n", Environment.NewLine);
        }
        private CommonDialog(string titleKey, string askText, Window wndParent, bool bIcon)
            : this(titleKey, askText, wndParent)
        {
            // Exactly one of the two info images is visible afterwards.
            if (bIcon)
            {
                this.imgInfoIcon2.Visibility = Visibility.Collapsed;
                this.imgInfoIcon.Visibility = Visibility.Visible;
            }
            else
            {
                this.imgInfoIcon.Visibility = Visibility.Collapsed;
                this.imgInfoIcon2.Visibility = Visibility.Visible;
            }
        }

        // Handles Button Click events 
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            // OK and Yes to All set a result. Cancel closes with the result unset.
            if (sender == this.btn_OK || sender == this.btn_YestoAll)
                this.DialogResult = true;
            // Setting DialogResult already closes a modal window; this Close is what ends the
            // dialog for Cancel.
            this.Close();
        }

    }
}
