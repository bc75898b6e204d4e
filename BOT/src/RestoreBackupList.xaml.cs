/*
 * A WPF control that lets the user pick a stored backup and a point in its history to restore,
 * choosing first a device type, then a source volume or network path, then a backup set and a
 * date. InitRestoreBackupList must run after construction: it stores the restore and action types
 * that decide which device types are offered, binds and filters the volumes, then hides the
 * controls that restore type does not use. Each selection change cascades through the others.
 * Device type refilters the volumes, a volume change calls RefreshAvailableBackups, the backup set
 * rebuilds the date list, and the date rebuilds the timepoint chain. listProjectInfo and
 * listHistoryInfo are kept in step with cmbAvailableBackups by position, and the results are read
 * back through the Selected* properties.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using BOTEngineWrapper;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using System.Windows.Data;
using System.Management;

namespace BOT
{
    public partial class RestoreBackupList : UserControl
    {
        /// <summary>
        /// These properties return whatever the selection handlers last stored, so they reflect the
        /// current selection only after RefreshAvailableBackups and the combo handlers have run.
        /// </summary>
        public ProjectInfo SelectedProject { get { return curProject; } }
        public ProjectHistory_Interop SelectedHistory { get { return curHistory; } }
        public HistoryArray_Interop SelectedFullHistorySegment { get { return curFullHistorySegment; } }
        public ArrayList SelectedTimepointsList { get { return arraySelectedTimepoints; } }
        /// <summary>
        /// Recomputed on every read from the radio buttons and the volume combo; see GetDriveLetter
        /// for the -1 and 0 cases.
        /// </summary>
        public short DriverLetter { get { return GetDriveLetter(); } }
        protected VolumesLoaderToUI loaderVolumes = new VolumesLoaderToUI();

        private ArrayList arrayHD = new ArrayList();
        private ArrayList arrayOptical = new ArrayList();
        private ArrayList arrayRemovable = new ArrayList();

        /// <summary>
        /// One entry of the device type combo, pairing a display name taken from resources with the
        /// device type it maps to; the combo shows ShowName.
        /// </summary>
        public class RestoreDevType
        {
            RestoreVolume.RESTORE_DEVICE_TYPE resDevType;
            public RestoreVolume.RESTORE_DEVICE_TYPE ResDevType
            {
                get { return resDevType; }
                set { resDevType = value; }
            }
            string showName;
            public string ShowName
            {
                get { return showName; }
                set { showName = value; }
            }
        }

        /// <summary>
        /// Built by FillcmbRestoreType; its order is the order of cmbRestoreType's items, and
        /// GetRestoreDevTypeFromIndex reads the type back from the selected entry.
        /// </summary>
        ObservableCollection<RestoreDevType> restoreDevTypes;

        void SetBinding()
        {
            cmbRestoreType.DataContext = restoreDevTypes;
            cmbRestoreType.DisplayMemberPath = "ShowName";
            cmbRestoreType.SelectedValue = "ResDevType";
            cmbRestoreType.SelectedIndex = 0;
        }

        /// <summary>
        /// Hard disk is offered for every restore; optical is dropped for the BOT_IR action;
        /// removable and network are offered only when the restore type is neither whole-drive nor
        /// partition. Depends on mRestoreType and actionType, so it must run after they are set.
        /// </summary>
        private void FillcmbRestoreType()
        {
            restoreDevTypes = new ObservableCollection<RestoreDevType>();
            RestoreDevType devType = new RestoreDevType();
            devType.ShowName = (string)this.TryFindResource("strTextHardDisk");
            devType.ResDevType = RestoreVolume.RESTORE_DEVICE_TYPE.DEVICE_HARD_DISK;
            restoreDevTypes.Add(devType);

            // For example, a BOT_IR action with a file/folder restore type gets hard disk,
            // removable and network but no optical entry.
            if (actionType != ActionType.BOT_IR)
            {
                devType = new RestoreDevType();
                devType.ShowName = (string)this.TryFindResource("strTextCDDRvie");
                devType.ResDevType = RestoreVolume.RESTORE_DEVICE_TYPE.DEVICE_OPTICAL;
                restoreDevTypes.Add(devType);
            }
            if (RESTORE_TYPE.RESTORE_TYPE_HARDDRIVE != mRestoreType //除DR整机恢复
                && RESTORE_TYPE.RESTORE_TYPE_PARTITION != mRestoreType //除DR卷恢复
                )
            {
                devType = new RestoreDevType();
                devType.ShowName = (string)this.TryFindResource("strTexRemovable");
                devType.ResDevType = RestoreVolume.RESTORE_DEVICE_TYPE.DEVICE_REMOVABLE;
                restoreDevTypes.Add(devType);
                App.config.GetMemberProductTLA();
                {
                    devType = new RestoreDevType();
                    devType.ShowName = (string)this.TryFindResource("strNetworkComputer");
                    devType.ResDevType = RestoreVolume.RESTORE_DEVICE_TYPE.DEVICE_NETWORK;
                    restoreDevTypes.Add(devType);
                }
            }
            // Binding is done last so the combo sees the complete collection and starts on the
            // first entry, which is the hard disk entry.
            SetBinding();
        }

        /// <summary>
        /// Filled by the network dialog in SelectNetworkpath and read by the network branches of
        /// RefreshAvailableBackups.
        /// </summary>
        public tagNetworkpath networkPath;
        /// <summary>
        /// Owner for the dialogs this control opens and the window whose Next or OK button
        /// EnableNextButton drives.
        /// </summary>
        public Window parentWindow;

        private void CheckDeviceChange(object sender, EventArgs e)
        {
            CheckDeviceChange();
        }

        /// <summary>
        /// Re-queries backups only when the selected volume is marked as removing or removed, or
        /// when no volume is selected at all.
        /// </summary>
        public void CheckDeviceChange()
        {
            System.Threading.Thread.Sleep(1000);
            DriveVoluemName curVol = (DriveVoluemName)this.cmbSrcVolume.SelectedItem;
            if (curVol != null)
            {
                if ((curVol.DrivesStateChange == DiskWrap.DriveStateChange.Removing) ||
                    (curVol.DrivesStateChange == DiskWrap.DriveStateChange.Removed))
                {
                    // The state is reset before refreshing so a later call does not refresh again
                    // for the same removal.
                    curVol.DrivesStateChange = DiskWrap.DriveStateChange.UnStated;
                    RefreshAvailableBackups();
                }
            }
            else
            {
                RefreshAvailableBackups();
            }
        }

        public RestoreBackupList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set per project while RefreshAvailableBackups scans, then overwritten by
        /// cmbAvailableBackups_SelectionChanged for the project the user selects.
        /// </summary>
        public bool IsDR { get { return bIsDR; } }

        /// <summary>
        /// The order matters. FillcmbRestoreType needs the two stored types, and FillSrcCmb filters
        /// volumes by the device type chosen there.
        /// </summary>
        public void InitRestoreBackupList(Window parentWindow,
            RESTORE_TYPE inRestoreType, BOTEngineWrapper.ActionType actionType)
        {
            mRestoreType = inRestoreType;
            this.actionType = actionType;
            FillcmbRestoreType();
            FillSrcCmb();
            HideSomeUIByRestoreType();
            this.parentWindow = parentWindow;
        }

        /// <summary>
        /// listProjectInfo and listHistoryInfo share positions with cmbAvailableBackups once
        /// RefreshAvailableBackups has removed the skipped projects.
        /// </summary>
        List<ProjectInfo> listProjectInfo = new List<ProjectInfo>();
        List<HistoryArray_Interop> listHistoryInfo = new List<HistoryArray_Interop>();

        ProjectInfo curProject = new ProjectInfo();
        ProjectHistory_Interop curHistory = new ProjectHistory_Interop();
        HistoryArray_Interop curFullHistorySegment = new HistoryArray_Interop();

        /// <summary>
        /// Holds the newest non-network, non-IR backup found by UpdateLatestBackupInfo; used when
        /// the "latest" radio button is chosen.
        /// </summary>
        ProjectInfo latestProject = new ProjectInfo();
        ProjectHistory_Interop latestHistory = new ProjectHistory_Interop();

        /// <summary>
        /// Timestamps of the selected point and the earlier points it depends on, back to the first
        /// full backup; built by RefreshSelectedTimepointsList.
        /// </summary>
        ArrayList arraySelectedTimepoints = new ArrayList();

        ActionType actionType;
        RESTORE_TYPE mRestoreType;
        /// <summary>
        /// Same test as IsIRPoject, applied to the current project: a project ID of 3 or an IR
        /// project type counts as IR.
        /// </summary>
        public bool IsIRPojectCurrentSelPoint()
        {
            bool bIsIRProject = false;
            if (curProject.projectID == 3 || curProject.prjDesc.projType== (int)PROJECT_TYPE.BOT_IRPROJECTTYPE)
            {
                bIsIRProject = true;
            }
            return bIsIRProject;
        }
        public bool IsIRPoject(ProjectInfo projectInfo)
        {
            bool bIsIRProject = false;
            if (projectInfo.projectID == 3 || projectInfo.prjDesc.projType == (int)PROJECT_TYPE.BOT_IRPROJECTTYPE)
            {
                bIsIRProject = true;
            }
            return bIsIRProject;
        }
        /// <summary>
        /// Asks the user to confirm removing the selected point and returns true only when the
        /// dialog answers yes. An IR point with no dependent states returns true without any
        /// prompt.
        /// </summary>
        public bool IsRemoveThePoint()
        {
            bool bRet = true;
            string sMsgInfo;
            if (IsIRPojectCurrentSelPoint())
            {
                string sDependentStatesDateStr = "";
                HistoryArray_Interop dependentStates = new HistoryArray_Interop();
                // Collects the IR states that depend on the selected point's timestamp; their
                // local times are joined with commas for the prompt.
                ProjectManager.TheOnlyManager.QueryIRDependentStates((uint)(curHistory.runTimeStamp), ref dependentStates);
                
                if(dependentStates.arraySize > 0)
                {
                    for (int i = 0; i < dependentStates.historyArray.Length; i++)
                    {
                        ProjectHistory_Interop history = new ProjectHistory_Interop();
                        history = dependentStates.historyArray[i];
                        if (sDependentStatesDateStr.Length > 0)
                            sDependentStatesDateStr += ",";
                        
                        sDependentStatesDateStr += Utils.GetLocalTimeStamp((long)history.runTimeStamp);
                    }
                }
                if (sDependentStatesDateStr.Length > 0)
                {
                    // The format gets the selected date as {0} and the comma-separated dependent
                    // dates as {1}.
                    sMsgInfo = string.Format(Application.Current.TryFindResource("strRemoveIRDependentStatesPrompt") as string, cmbDate.SelectedItem as string, sDependentStatesDateStr);
                }
                else
                {
                    return bRet;
                }

            }
            else
            {
                // For ordinary backups the prompt names the range from the selected date to the
                // last incremental that depends on it; with no such incremental, both ends are the
                // selected date.
                string lastDependentIncBackupTimeStr = DateStrOfLastDependentIncBackup();
                if (string.IsNullOrEmpty(lastDependentIncBackupTimeStr))
                    lastDependentIncBackupTimeStr = cmbDate.SelectedItem as string;

                string sResStr = Application.Current.TryFindResource("strRemovetimstampSetPrompt") as string;
                // When the range is a single point and PConfig.IsEnableCALTETIXOnly() holds, the
                // shorter prompt resource is used instead, with the same two arguments.
                if (lastDependentIncBackupTimeStr == (cmbDate.SelectedItem as string) && PConfig.IsEnableCALTETIXOnly())
                {
                    sResStr = Application.Current.TryFindResource("strRemovetimstampShortPrompt") as string;
                }
                sMsgInfo = string.Format(
                    sResStr,
                    cmbDate.SelectedItem as string, lastDependentIncBackupTimeStr);
            }

            bool? bIsDeleteSelectedTimepointsArray = CommonDialog.ShowYesNoDlg("", sMsgInfo, false, parentWindow);

            if (bIsDeleteSelectedTimepointsArray != true)
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Falls back to the hard disk type when the combo is empty or nothing is selected, so
        /// callers such as IsFromNetWorkRestore get a value even before the combo is filled.
        /// </summary>
        public RestoreVolume.RESTORE_DEVICE_TYPE GetRestoreDevTypeFromIndex()
        {
            if (cmbRestoreType.Items.Count == 0)
            {
                return RestoreVolume.RESTORE_DEVICE_TYPE.DEVICE_HARD_DISK;
            }
            RestoreDevType devType = cmbRestoreType.SelectedItem as RestoreDevType;
            if (devType != null)
            {
                return devType.ResDevType;
            }
            return RestoreVolume.RESTORE_DEVICE_TYPE.DEVICE_HARD_DISK;
        }
        void HideSomeUIByRestoreType()
        {
            if (RESTORE_TYPE.RESTORE_TYPE_HARDDRIVE != mRestoreType //除DR整机恢复
                && RESTORE_TYPE.RESTORE_TYPE_PARTITION != mRestoreType //除DR卷恢复
                )
            {
                grdSameDiskIDTip.Visibility = System.Windows.Visibility.Hidden;//提示是否增量
            }
            // A free-space restore is fixed to the choose mode: rdoChoose is checked and the
            // latest-backup controls are collapsed so the user cannot switch.
            if (RESTORE_TYPE.RESTORE_TYPE_FREESPACE == mRestoreType)
            {
                this.rdoChoose.IsChecked = true;
                this.rdoChoose.Visibility = System.Windows.Visibility.Collapsed;
                this.rdoLatest.Visibility = System.Windows.Visibility.Collapsed;
                this.txtLatest.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Returns -1 in "latest" mode, 0 for a network source or when the volume combo is not
        /// visible, the converted drive letter of the selected volume otherwise, and -1 if no
        /// volume is selected.
        /// </summary>
        public short GetDriveLetter()
        {
            short retDriverLetter = -1;
            if (rdoLatest.IsChecked == true)
            {
                retDriverLetter = -1;
            }
            else if (cmbSrcVolume != null && cmbSrcVolume.Visibility == Visibility.Visible)
            {
                if(IsFromNetWorkRestore())
                {                    
                    retDriverLetter = 0;
                    return retDriverLetter;
                }
                DriveVoluemName volume = cmbSrcVolume.SelectedItem as DriveVoluemName;
                if (volume != null)
                {
                    retDriverLetter = System.Convert.ToInt16(volume.DriveLetter);
                }
            }
            else
            {
                retDriverLetter = 0;
            }
            return retDriverLetter;
        }

        /// <summary>
        /// Returns the drive letter as text only when GetDriveLetter gives a real letter (not 0 or
        /// -1) and the selected volume has a non-empty path; otherwise returns an empty string.
        /// </summary>
        public string GetDriveLetters()
        {
            string strRetDriverLetters = "";
            if (GetDriveLetter() != 0 && GetDriveLetter() != -1)
            {
                String strPath = "";
                DriveVoluemName curVol = (DriveVoluemName)this.cmbSrcVolume.SelectedItem;

                if (curVol != null)
                {
                    strPath = curVol.DrivePath;
                }

                if (string.IsNullOrEmpty(strPath) == false && strPath.Length > 0)
                {
                    DriveVoluemName volume = cmbSrcVolume.SelectedItem as DriveVoluemName;
                    if (volume != null)
                    {
                        strRetDriverLetters = System.Convert.ToString(volume.DriveLetter);
                    }
                }
            }
            return strRetDriverLetters;
        }
        public string GetStepDetail()
        {
            return curProject.prjDesc.description;
        }

        //revert
        public void LoadPrject()
        {
            curProject = latestProject;
            curHistory = latestHistory;

            if (actionType == ActionType.BOT_DR_BOOT_CDISO) //dr cd
            {
                rdoLatest.IsChecked = true;
            }
            else
            {
                rdoChoose.IsChecked = true;
            }
        }

        /// <summary>
        /// Removes, for each ID in the list, the first project with that ID, so that
        /// listProjectInfo ends up parallel to cmbAvailableBackups and listHistoryInfo.
        /// </summary>
        private void DeleteUnknownProject(ArrayList lstUnknownPrjIDs)
        {
            for (int k = 0; k < lstUnknownPrjIDs.Count; k++)
            {
                for (int m = 0; m < listProjectInfo.Count; m++)
                {
                    if (listProjectInfo[m].projectID == (uint)lstUnknownPrjIDs[k])
                    {
                        listProjectInfo.Remove(listProjectInfo[m]);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Adds the IR project (ID 3) to listProjectInfo, but only for the BOT_IR action, when a
        /// lettered volume is selected, IR protection covers that volume and the manager query
        /// succeeds.
        /// </summary>
        private void FillIRProjectToUI()
        {
            if( actionType != ActionType.BOT_IR)
                return;
            string strpath = GetDriveLetters();
            if (string.IsNullOrEmpty(strpath) || !App.config.IsIRProtectVolume(strpath[0]))
                return;

            ProjectInfo curIRProjectInfo = new ProjectInfo();
            curIRProjectInfo.projectID = 3;
            curIRProjectInfo.prjDesc.projType = (int)PROJECT_TYPE.BOT_IRPROJECTTYPE;
            if (BOTError.BOTError_Success == ProjectManager.TheOnlyManager.QueryProject(curIRProjectInfo.projectID, ref curIRProjectInfo))
            {
                listProjectInfo.Add(curIRProjectInfo);
            }
        }

        bool bIsDR = false;

        /// <summary>
        /// Rebuilds the backup list for the current source. It queries projects from the network
        /// path or the drive letter, loads each project's history, keeps the projects that fit the
        /// restore type, and drops the rest from listProjectInfo. It then selects the first entry
        /// and updates the latest-backup info.
        /// </summary>
        public void RefreshAvailableBackups()
        {
            ArrayList allUnFoundProjectIDs = new ArrayList();
            listProjectInfo.Clear();
            listHistoryInfo.Clear();
            short drvLetter = GetDriveLetter();
            if (IsFromNetWorkRestore())
            {
                ProjectManager.TheOnlyManager.QueryProjects(networkPath.RemotePath, networkPath.UserName, networkPath.Password);
            } 
            else
                ProjectManager.TheOnlyManager.QueryProjects(drvLetter);

            string strpath = GetDriveLetters();
            // Only a lettered local volume can host the IR project, so only then is
            // FillIRProjectToUI given the chance to add it.
            if (0x00 < strpath.Length)
            {
                ProjectManager.TheOnlyManager.GetProjects(ref listProjectInfo);
                //查询IR 增加IR项目
                FillIRProjectToUI();
            }
            else
                ProjectManager.TheOnlyManager.GetProjects(ref listProjectInfo);

            // Clearing both combos here raises their selection handlers with index -1, which those
            // handlers ignore.
            cmbDate.Items.Clear();
            cmbAvailableBackups.Items.Clear();
            int j = 0;
            for (int i = 0; i < listProjectInfo.Count; i++)
            {
                HistoryArray_Interop history = new HistoryArray_Interop();

                if (IsFromNetWorkRestore())
                {
                    if (ProjectManager.TheOnlyManager.QueryProjectHistory(
                    listProjectInfo[i].projectID,
                    ref history,
                    networkPath.RemotePath) != BOTError.BOTError_Success)
                    {
                        allUnFoundProjectIDs.Add(listProjectInfo[i].projectID);
                        continue;
                    }
                }
                else if (listProjectInfo[i].projectID == 3)
                {
                    if (actionType != ActionType.BOT_IR)
                    {
                        allUnFoundProjectIDs.Add(listProjectInfo[i].projectID);
                        continue;
                    }
                    uint stage = (uint)QueryIrPointsType.queryRestorable;
                    ProjectManager.TheOnlyManager.QueryIRProjectHistory(listProjectInfo[i].projectID, stage, ref history);
                }
                else if(ProjectManager.TheOnlyManager.QueryProjectHistory(
                    listProjectInfo[i].projectID,
                    ref history,
                    drvLetter) != BOTError.BOTError_Success)
                {
                    allUnFoundProjectIDs.Add(listProjectInfo[i].projectID);
                    continue;
                }

                bool bIsPojObj = false;
                if (listProjectInfo[i].prjDesc.projType == (int)PROJECT_TYPE.BOT_ENTIRECOMPUTERTYPE
                    || listProjectInfo[i].prjDesc.projType == (int)PROJECT_TYPE.BOT_ENTIRECOMPUTERDRTYPE
                    || listProjectInfo[i].prjDesc.projType == (int)PROJECT_TYPE.BOT_SYSTEMSTATETYPE
                    || listProjectInfo[i].prjDesc.projType == (int)PROJECT_TYPE.BOT_SYSTEMSTATEDRTYPE
                    )
                {
                    bIsPojObj = true;
                }

                bIsDR = false;
                if (listProjectInfo[i].prjDesc.projType == (int)PROJECT_TYPE.BOT_ENTIRECOMPUTERDRTYPE
                    || listProjectInfo[i].prjDesc.projType == (int)PROJECT_TYPE.BOT_SYSTEMSTATEDRTYPE)
                {
                    bIsDR = true;
                }
                // An IR project with history gets a label made of the restore-point resource text
                // and an empty suffix, and it takes no number from j.
                if (actionType == ActionType.BOT_IR
                    && history.historyArray.Length > 0 && listProjectInfo[i].projectID == 3)
                {
                    string strBackupItem = string.Format("{0}: {1}", this.TryFindResource("strRestorepoint") as string, "");
                    cmbAvailableBackups.Items.Add(strBackupItem);
                    listHistoryInfo.Add(history);
                }
                else if (history.historyArray.Length > 0 && ((bIsPojObj && RESTORE_TYPE.RESTORE_TYPE_FILEFOLDER == mRestoreType)
                    || (RESTORE_TYPE.RESTORE_TYPE_FREESPACE == mRestoreType)
                    || ((bIsDR == true)
                    && ((RESTORE_TYPE.RESTORE_TYPE_HARDDRIVE == mRestoreType && IsHardDiskBackupSet(listProjectInfo[i].prjDesc.volsInfo_cs))
                    || (RESTORE_TYPE.RESTORE_TYPE_PARTITION == mRestoreType && IsPartitionBackupSet(listProjectInfo[i].prjDesc.volsInfo_cs))
                    ))
                    ))
                {
                    // j numbers only the listed non-IR sets, from 0, so labels stay consecutive
                    // even when projects are skipped.
                    cmbAvailableBackups.Items.Add(string.Format("{0}: {1}", j, listProjectInfo[i].prjDesc.description));
                    listHistoryInfo.Add(history);
                    j++;
                }
                else
                {
                    // The project ID is recorded here, as for each project skipped above, and
                    // removed after the loop. Removing it inside the loop would shift the indices
                    // being iterated.
                    allUnFoundProjectIDs.Add(listProjectInfo[i].projectID);
                }
            }

            // Compacting must come before selecting index 0. Setting SelectedIndex raises
            // cmbAvailableBackups_SelectionChanged, which indexes listProjectInfo by the combo
            // position.
            DeleteUnknownProject(allUnFoundProjectIDs);
            if (cmbAvailableBackups.Items.Count > 0)
            {
                cmbAvailableBackups.SelectedIndex = 0;
                if (cmbAvailableBackups.SelectedIndex >= 0)
                {
                    curProject = listProjectInfo[cmbAvailableBackups.SelectedIndex];
                    RefreshSelectedTimepointsList();
                }
            }
            RefreshUI();
            // Called last, because it may change the backup and date selections just made.
            UpdateLatestBackupInfo(drvLetter);
        }
     
        /// <summary>
        /// Walks forward from the selected history entry to the next full backup and returns the
        /// local time of the entry just before it. For history [full, inc, inc, full] with index 1
        /// selected, the walk stops at index 3 and returns index 2's time. Returns an empty string
        /// when no valid entry is selected.
        /// </summary>
        public string DateStrOfLastDependentIncBackup()
        {
            int nCurHistoryIndex = CurCmbDateIndexToHistoryIndex();

            if (0 > nCurHistoryIndex || nCurHistoryIndex >= listHistoryInfo[cmbAvailableBackups.SelectedIndex].historyArray.Length )
            {
                return "";
            }
            int nIndexIsFull = nCurHistoryIndex + 1;
            for (; nIndexIsFull < listHistoryInfo[cmbAvailableBackups.SelectedIndex].historyArray.Length; nIndexIsFull++)
            {
                ProjectHistory_Interop history_p = listHistoryInfo[cmbAvailableBackups.SelectedIndex].historyArray[nIndexIsFull];
                if (0 == history_p.nIncrenemtal)
                {
                    break;
                }
            }
            int nLastBackupIndex = nIndexIsFull - 1;
            if (0 > nLastBackupIndex || nLastBackupIndex >= listHistoryInfo[cmbAvailableBackups.SelectedIndex].historyArray.Length)
            {
                nLastBackupIndex = nCurHistoryIndex;
            }
            return Utils.GetLocalTimeStamp((long)listHistoryInfo[cmbAvailableBackups.SelectedIndex].historyArray[nLastBackupIndex].runTimeStamp);
        }

        /// <summary>
        /// Only acts in "latest" mode with projects loaded; otherwise it hides the latest text.
        /// </summary>
        private void UpdateLatestBackupInfo(short drvLetter)
        {
            if (listProjectInfo.Count <= 0 || rdoLatest.IsChecked != true)
            {
                txtLatest.Visibility = Visibility.Hidden;
                return;
            }

            ulong lastestTime = 0;
            int nLatestIndex = -1;
            int nLatestSubIndex = -1;

            // Keeps the entry with the greatest runTimeStamp across all listed projects, skipping
            // projects whose history query fails, whose destination starts with two backslashes,
            // and IR projects.
            for (int i = 0; i < listProjectInfo.Count; i++)
            {
                HistoryArray_Interop history = new HistoryArray_Interop();
                if (ProjectManager.TheOnlyManager.QueryProjectHistory(listProjectInfo[i].projectID, ref history, drvLetter) != BOTError.BOTError_Success)
                {
                    continue;
                }

                if (listProjectInfo[i].prjDesc.destination.Substring(0, 2) == "\\\\") //忽略network备份文件
                {
                    continue;
                }

                if (IsIRPoject(listProjectInfo[i]))
                {
                    continue;
                }

                for (int j = 0; j < history.historyArray.Length; j++)
                {
                    ProjectHistory_Interop info = new ProjectHistory_Interop();
                    info = history.historyArray[j];
                    if (info.runTimeStamp > lastestTime)
                    {
                        latestHistory = info;
                        latestProject = listProjectInfo[i];
                        lastestTime = info.runTimeStamp;
                        nLatestIndex = i; //for updating default select project in the cmbAvailableBackups list.
                        nLatestSubIndex = j; // for updating default date selection.
                    }
                }
            }
            if (mRestoreType != RESTORE_TYPE.RESTORE_TYPE_FREESPACE)
            {
                txtLatest.Visibility = Visibility.Visible;
                if (latestHistory.runTimeStamp > 0)
                {
                    txtLatest.Text = latestProject.prjDesc.description + " [" + Utils.GetLocalTimeStamp((long)latestHistory.runTimeStamp) + "]";
                }

            }
            
            // The project index works for the combo because listProjectInfo was compacted to match
            // it. Selecting the backup rebuilds cmbDate before the date is chosen below.
            if (nLatestIndex >= 0)
            {
                cmbAvailableBackups.SelectedIndex = nLatestIndex;
            }
            if (nLatestSubIndex >= 0)
            {
                // cmbDate lists history in reverse, so history index j sits at combo position
                // Count - j - 1; with 5 dates and j = 3, position 1 is selected.
                cmbDate.SelectedIndex = cmbDate.Items.Count - nLatestSubIndex - 1;
            }
        }

        //check if include entire PC
        bool IsEntireComputerBackupSet(EntireComputerInf_Interop volsInfo)
        {
            if ((volsInfo.nDiskCount <= 0))
                return false;
            return volsInfo.bSelected;
        }
        //check if include HD
        bool IsHardDiskBackupSet(EntireComputerInf_Interop volsInfo)
        {
            if ((volsInfo.nDiskCount <= 0))
                return false;
            if (volsInfo.bSelected)
                return true;
            for (int i = 0; i < volsInfo.nDiskCount; i++)
            {
                if (volsInfo.arrDiskInf[i].bSelected == true)
                    return true;
            }
            return false;
        }
        //Check if the backup set has selected partitions.
        bool IsPartitionBackupSet(EntireComputerInf_Interop volsInfo)
        {
            if ((volsInfo.nDiskCount <= 0))
                return false;
            if (volsInfo.bSelected == true)
                return true;
            for (int i = 0; i < volsInfo.nDiskCount; i++)
            {
                if (volsInfo.arrDiskInf[i].bSelected == true)
                    return true;
                for (int j = 0; j < volsInfo.arrDiskInf[i].nPartCount; j++)
                {
                    if (volsInfo.arrDiskInf[i].arrPartInf[j].bSelected == true)
                        return true;
                }
            }
            return false;
        }
 
        /// <summary>
        /// Fills cmbDate from the last history entry to the first, so combo index 0 is the last
        /// array entry. BOT_IR selects the final combo item (history index 0); other actions select
        /// combo index 0.
        /// </summary>
        private void RefreshHistory()
        {
            cmbDate.Items.Clear();
            for (int j = listHistoryInfo[cmbAvailableBackups.SelectedIndex].historyArray.Length - 1; j >= 0; j--)
            {
                ProjectHistory_Interop history = new ProjectHistory_Interop();
                history = listHistoryInfo[cmbAvailableBackups.SelectedIndex].historyArray[j];
                
                cmbDate.Items.Add(Utils.GetLocalTimeStamp((long)history.runTimeStamp));
            }
            if (cmbDate.Items.Count > 0)
            {
                if (actionType == ActionType.BOT_IR)
                {
                    cmbDate.SelectedIndex = cmbDate.Items.Count - 1;
                }
                else
                {
                    cmbDate.SelectedIndex = 0;
                }
                RefreshSelectedTimepointsList();
            }
        }

        /// <summary>
        /// The null checks cover the handler being raised before these named controls exist. In
        /// "latest" mode the pickers are disabled and, after refreshing, the current project and
        /// history are replaced by the latest ones.
        /// </summary>
        private void rdoLatest_Checked(object sender, RoutedEventArgs e)
        {
            if (cmbAvailableBackups != null
                && cmbDate != null
                && cmbRestoreType != null)
            {
                cmbAvailableBackups.IsEnabled = false;
                cmbSrcVolume.IsEnabled = false;
                cmbDate.IsEnabled = false;
                cmbRestoreType.IsEnabled = false;
                RefreshAvailableBackups();
                curProject = latestProject;
                curHistory = latestHistory;
            }
        }

        /// <summary>
        /// Re-enables the pickers and rebuilds the list so the user's own selection replaces the
        /// latest-backup choice.
        /// </summary>
        private void rdoChoose_Checked(object sender, RoutedEventArgs e)
        {
            if (cmbAvailableBackups != null
                && cmbDate != null
                && cmbRestoreType != null)
            {
                cmbAvailableBackups.IsEnabled = true;
                cmbSrcVolume.IsEnabled = true;
                cmbDate.IsEnabled = true;
                cmbRestoreType.IsEnabled = true;
                RefreshAvailableBackups();
            }
        }

        /// <summary>
        /// Ignores the -1 raised when the combo is cleared. Updates curProject, rebuilds the dates,
        /// and sets bIsDR from whether the chosen project has a DR type.
        /// </summary>
        private void cmbAvailableBackups_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbAvailableBackups.SelectedIndex >= 0)
            {
                curProject = listProjectInfo[cmbAvailableBackups.SelectedIndex];
                RefreshHistory();
                if (listProjectInfo[cmbAvailableBackups.SelectedIndex].prjDesc.projType
                    == (int)PROJECT_TYPE.BOT_ENTIRECOMPUTERDRTYPE
                    || listProjectInfo[cmbAvailableBackups.SelectedIndex].prjDesc.projType
                    == (int)PROJECT_TYPE.BOT_SYSTEMSTATEDRTYPE)
                {
                    bIsDR = true;
                }
                else
                {
                    bIsDR = false;
                }
            }
            
        }

        private void cmbDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            RefreshSelectedTimepointsList();

        }
        /// <summary>
        /// Converts the reversed cmbDate position into a history array index; with 4 dates and
        /// position 0 selected it returns 3. Returns -1 when nothing is selected, the histories are
        /// empty, or the result is out of range.
        /// </summary>
        private int CurCmbDateIndexToHistoryIndex()
        {
            if (0 > cmbDate.SelectedIndex || 0 >= listHistoryInfo.Count())
            {
                return -1;
            }
            int nIndexRes = cmbDate.Items.Count - cmbDate.SelectedIndex - 1;
            if (0 > nIndexRes)
            {
                return -1;
            }
            if (nIndexRes >= listHistoryInfo[cmbAvailableBackups.SelectedIndex].historyArray.Length)
            {
                return -1;
            }
            return nIndexRes;
        }

        /// <summary>
        /// Sets curHistory from the selected date and collects the dependency chain. It scans from
        /// the last entry back to the matching timestamp, then adds earlier entries until a full
        /// backup (nIncrenemtal 0) is added. For [F0, I1, I2, F3] with I2 selected the result is
        /// I2, I1, F0. If the index is invalid, curHistory keeps its previous value.
        /// </summary>
        private void RefreshSelectedTimepointsList()
        {
            if (cmbDate.SelectedIndex >= 0 && listHistoryInfo.Count() > 0)
            {
                int selectedHistoryIndex = CurCmbDateIndexToHistoryIndex();
                if (selectedHistoryIndex >= 0)
                {
                    curHistory = listHistoryInfo[cmbAvailableBackups.SelectedIndex]
                        .historyArray[selectedHistoryIndex];
                }

                arraySelectedTimepoints.Clear();
                bool bHasFound = false;

                for (int i = listHistoryInfo[cmbAvailableBackups.SelectedIndex].historyArray.Length - 1; i >= 0; i--)
                {
                    if (!bHasFound)
                    {
                        if (listHistoryInfo[cmbAvailableBackups.SelectedIndex].historyArray[i]
                            .runTimeStamp != curHistory.runTimeStamp)
                            continue;
                        bHasFound = true;
                        arraySelectedTimepoints.Add(
                            listHistoryInfo[cmbAvailableBackups.SelectedIndex].historyArray[i]
                                .runTimeStamp);
                        if (listHistoryInfo[cmbAvailableBackups.SelectedIndex]
                            .historyArray[i].nIncrenemtal != 0)
                            continue; // if history is based on previous history then show it in list
                        break;
                    }
                    else // Next line 
                    {
                        arraySelectedTimepoints.Add(listHistoryInfo[cmbAvailableBackups.SelectedIndex].historyArray[i].runTimeStamp);
                        if (listHistoryInfo[cmbAvailableBackups.SelectedIndex].historyArray[i].nIncrenemtal == 0)
                            break; // This is new full-backup therfore no other to add to timemarks.

                    }

                }

                //保存FullStep
                HistoryArray_Interop myProjHisCol = new HistoryArray_Interop();
                myProjHisCol = listHistoryInfo[cmbAvailableBackups.SelectedIndex];
                // Asks the manager for the full history segment that contains the selected
                // timestamp, and stores it for SelectedFullHistorySegment.
                ProjectManager.TheOnlyManager.GetFullHistorySegment(ref myProjHisCol, curHistory.runTimeStamp, ref curFullHistorySegment);
            }

            RefreshUI();
        }

        /// <summary>
        /// In the main restore window the Next button is touched only on page 0; in the free-space
        /// window its OK button is used; any other parent is left alone.
        /// </summary>
        public void EnableNextButton(bool isEnable)
        {
            RestoreMainWindow parentWin = parentWindow as RestoreMainWindow;
            if (parentWin != null)
            {
                if (parentWin.nCurPage == 0) parentWin.EnableNextButton(isEnable);
            }
            else
            {
                FreeSpaceVeiryWindow freeWinPage = parentWindow as FreeSpaceVeiryWindow;
                if (freeWinPage != null)
                {
                    freeWinPage.btn_OK.IsEnabled = isEnable;
                }
            }
        }

        /// <summary>
        /// The path and its text box are updated from the dialog whatever the result, but backups
        /// are re-queried only when the dialog returns true.
        /// </summary>
        private void SelectNetworkpath()
        {
            NetworkWindow networkDialog = new NetworkWindow(parentWindow);
            networkDialog.Owner = parentWindow;
            networkDialog.ShowInTaskbar = false;
            networkDialog.ShowDialog();
            networkPath = networkDialog.networkPath;
            this.editRemotePath.Text = networkPath.RemotePath;

            if (networkDialog.DialogResult == true)
            {
                RefreshAvailableBackups();
            }
        }

        private void btnBrowseNetwork_Click(object sender, RoutedEventArgs e)
        {
            if (sender == btnBrowseNetwork)
            {
                SelectNetworkpath();
            }
        }

        /// <summary>
        /// Setting the volume index to 0 raises the volume handler, which refreshes the backups.
        /// For network, index -1 keeps that handler from refreshing, and the dialog's result drives
        /// the refresh instead.
        /// </summary>
        private void cmbRestoreType_SelectionChanged(object sender, SelectionChangedEventArgs e)//change the backup path
        {
            RestoreVolume.RESTORE_DEVICE_TYPE deviceTypeFindBackup = GetRestoreDevTypeFromIndex();
            cmbAvailableBackups.Items.Clear();
            cmbDate.Items.Clear();
            if (deviceTypeFindBackup != RestoreVolume.RESTORE_DEVICE_TYPE.DEVICE_NETWORK)
            {
                spBrowseNetwork.Visibility = Visibility.Collapsed;
                spSelVolume.Visibility = Visibility.Visible;
                GetVolumesViewByRestoreDevType();
                cmbSrcVolume.SelectedIndex = 0;
            }
            else
            {
                spBrowseNetwork.Visibility = Visibility.Visible;
                spSelVolume.Visibility = Visibility.Collapsed;
                cmbSrcVolume.SelectedIndex = -1;
                SelectNetworkpath();
            }
        }

        private void FillSrcCmb()
        {
            loaderVolumes.BindVolumestoUI(ref cmbSrcVolume, false);
            GetVolumesViewByRestoreDevType();
        }
        /// <summary>
        /// Replaces the filter on the shared default view of the volume list. Hard disk keeps fixed
        /// drives, optical keeps optical ones, and removable keeps removable drives plus fixed
        /// drives that are not internal; network leaves the view unfiltered.
        /// </summary>
        ICollectionView GetVolumesViewByRestoreDevType()
        {
            RestoreVolume.RESTORE_DEVICE_TYPE devType = GetRestoreDevTypeFromIndex();

            CollectionView vw = CollectionViewSource.GetDefaultView(cmbSrcVolume.DataContext) as CollectionView;
            // Clearing first keeps a filter from an earlier device type from staying active when
            // the new type sets none.
            vw.Filter = null;
            if (devType == RestoreVolume.RESTORE_DEVICE_TYPE.DEVICE_HARD_DISK)
            {
                vw.Filter = item => {
                    DriveVoluemName dv = item as DriveVoluemName;
                    return dv.DriveInfos.DriveType == DriveType.Fixed;
                };
            }
            else if (devType == RestoreVolume.RESTORE_DEVICE_TYPE.DEVICE_OPTICAL)
            {
                vw.Filter = item => {
                    DriveVoluemName dv = item as DriveVoluemName;
                    return dv.IsOptical;
                };            
            }
            else if (devType == RestoreVolume.RESTORE_DEVICE_TYPE.DEVICE_REMOVABLE)
            {
                vw.Filter = item => {
                    DriveVoluemName dv = item as DriveVoluemName;
                    if (dv.DriveInfos.DriveType== DriveType.Fixed
                        && dv.IsInternalDisk == false)
                        return true;
                    return dv.DriveInfos.DriveType == DriveType.Removable;
                };
            }
            return vw;
        }

        /// <summary>
        /// The Next or OK button is enabled exactly when at least one backup set is listed.
        /// </summary>
        private void RefreshUI()
        {
            if (cmbAvailableBackups.Items.Count > 0)
            {
                EnableNextButton(true);
            }
            else
            {
                EnableNextButton(false);
            }

        }

        /// <summary>
        /// Acts only on a real selection, then refreshes. If an optical device is chosen and the
        /// selected disc holds no backups, the user is shown the strVerifyAskText message.
        /// </summary>
        private void cmbSrcVolume_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (null != (cmbSrcVolume) && cmbSrcVolume.Items.Count != 0 && cmbSrcVolume.SelectedIndex != -1)
            {
                RefreshAvailableBackups();
                {
                    var restore_dev_type = GetRestoreDevTypeFromIndex();
                    if(restore_dev_type == RestoreVolume.RESTORE_DEVICE_TYPE.DEVICE_OPTICAL)
                    {
                        DriveVoluemName curVol = (DriveVoluemName)this.cmbSrcVolume.SelectedItem;
                        if (0x00 >= cmbAvailableBackups.Items.Count && curVol.IsOptical)
                        {
                            Utils.ShowOkMessage("strVerifyAskText", parentWindow);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only when the selected device type is network; GetDriveLetter and
        /// RefreshAvailableBackups use it to pick the network path over a drive letter.
        /// </summary>
        public bool IsFromNetWorkRestore()
        {
            bool bRet = false;

            RestoreVolume.RESTORE_DEVICE_TYPE devType = GetRestoreDevTypeFromIndex();
            if (devType == RestoreVolume.RESTORE_DEVICE_TYPE.DEVICE_NETWORK)
            {
                bRet = true;
            }
            return bRet;
        }
    }
}
