/*
 * A single shared manager passes project, history, instant-recover, disk-recover and power
 * requests to the engine wrapper. Many calls run only when IsServerOK is true and leave their
 * result in the errorCode member, which persists between calls. A call skipped because the service
 * is down therefore returns the code left by an earlier call. QueryProjects fetches the ID list
 * into projects and fills the listProjectInfo cache, which GetProjects and GetIRRestorepointlist
 * read. CreateProject and SaveProject format a ProjectInfo, send its prjDesc, write the exclude
 * file and reload the result.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using ZentaVex.Mediascape.Recover.BackOnTrack;
using Valletra.WPF.Windows.Interop;

namespace BOT
{
    /// <summary>
    /// Summary description for ProjectManager
    /// </summary>
    class ProjectManager:Engine
    {
        #region Singleton Pattern
        
        /// <summary>
        /// Created once at type initialization; because the constructor is private, TheOnlyManager
        /// is the only way in, and all state, including the project cache, is shared by every
        /// caller.
        /// </summary>
        private static readonly ProjectManager _theOneandOnly = new ProjectManager();

        public static ProjectManager TheOnlyManager
        {
            get
            {                
                return ProjectManager._theOneandOnly;
            }
        }
        private ProjectManager()
        {
             
        }
        #endregion

        /// <summary>
        /// The last ID list returned by the engine; every QueryProjects overload and QueryMyBackups
        /// overwrite it, and their loops read prjCount and projectIdArray from it.
        /// </summary>
        private BOTEngineWrapper.Projects_Interop projects;
        /// <summary>
        /// ProjectInfo objects from the latest successful QueryProjects call, in the engine's
        /// order.
        /// </summary>
        private List<ProjectInfo> listProjectInfo = new List<ProjectInfo>();

        #region Create and save Project
        /// <summary>
        /// create a project according to what ProjectInfo given and return project it
        /// </summary>
        /// <param name="projectInfo">user will give this information</param>
        /// <param name="projectID">the project id created by engine</param>
        /// <returns></returns>
        public BOTError CreateProject(ref ProjectInfo projectInfo, ref uint projectID)
        {
            // Formatting with isFromUI true comes first, so the description built by
            // SetDescription is part of what the engine stores. When the service check fails
            // nothing is sent and projectID keeps its incoming value.
            if (IsServerOK)
            {
                projectInfo.FormatProjectstringInfo(true);
                errorCode = (BOTError)callerWrapper.CreateProject(ref projectInfo.prjDesc, ref projectID);
                if (errorCode == BOTError.BOTError_Success)
                {
                    projectInfo.SaveExcludeFile(projectID);

                    // Only the two one-click types also have their new ID recorded through Utils.
                    if (projectInfo.prjDesc.projType == (uint)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_ONECLICKCOMPUTERBACKUP)
                    {
                        Utils.SetOneClickEntireComputerProjectID(projectID);
                    }
                    if (projectInfo.prjDesc.projType == (uint)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_FFULLBACKUP)
                    {
                        Utils.SetOneClickFilesProjectID(projectID);
                    }
                    // Reloads the engine's version so that fields the engine filled in reach the
                    // caller. QueryProject formats again without rebuilding the description. The
                    // project exists even when that reload fails, so creation still succeeds.
                    QueryProject(projectID, ref projectInfo);                    
                    errorCode = BOTError.BOTError_Success;
                    // IsNewProject is cleared after the reload, because the reload's failure path
                    // sets it to true.
                    projectInfo.projectID = projectID;
                    projectInfo.IsNewProject = false;                
                }
            }
            return errorCode;
        }


       
        /// <summary>
        /// Hands a TaskInfo for the project and shutdown option to RunTasksManager and reports
        /// success without checking IsServerOK; errors from the run itself are not returned here.
        /// </summary>
        public BOTError RunNow(uint projectID, ushort shutdown)
        {
            TaskInfo onetask = new TaskInfo(projectID, shutdown);
            RunTasksManager.LaunchTask(onetask);
            return BOTError.BOTError_Success;
            
        }
        
        /// <summary>
        /// Calls the wrapper directly, with no service check and no error result; the answer
        /// arrives in info.
        /// </summary>
        public void QueryProjectFolderInfo(uint projectID, ulong timeStamp, ref BOTEngineWrapper.ProjectFolderInfo_Interop info)
        {
            callerWrapper.QueryProjectFolderInfo(projectID, timeStamp,ref info);
        }

        /// <summary>
        /// Loads the engine's descriptor into projectInfo.prjDesc. On success, the all-zero
        /// next-run value is cleared, so FormatProjectstringInfo treats it like an empty one and
        /// shows the never-run text. On failure the object is marked new and reset to defaults.
        /// Both paths format with isFromUI false.
        /// </summary>
        public BOTError QueryProject(uint projectID, ref ProjectInfo projectInfo)
        {
            if (IsServerOK)
            {
                errorCode = (BOTError)callerWrapper.QueryProject(projectID, ref projectInfo.prjDesc);
                if (errorCode == BOTError.BOTError_Success)
                {
                    projectInfo.projectID = projectID;
                    if (projectInfo.prjDesc.nextRunTime == "0000-00-00 00:00")
                    {
                        projectInfo.prjDesc.nextRunTime = "";
                    }
                }
                else
                {
                    //if errorCode != BOTError.BOTError_Success , assumes it's a new project
                    //fill the projectInfo with the default setting
                    projectInfo.IsNewProject = true;
                    projectInfo.SetDefaultSetting();
                }
                projectInfo.FormatProjectstringInfo(false);
            }
            return errorCode;
        }

        /// <summary>
        /// Same flow as the first overload, with scanVol passed to the engine; QueryProjects(short)
        /// supplies its drive letter here.
        /// </summary>
        public BOTError QueryProject(uint projectID, ref ProjectInfo projectInfo, short scanVol)
        {
            if (IsServerOK)
            {
                errorCode = (BOTError)callerWrapper.QueryProject(projectID, ref projectInfo.prjDesc, scanVol);
                if (errorCode == BOTError.BOTError_Success)
                {
                    projectInfo.projectID = projectID;
                    if (projectInfo.prjDesc.nextRunTime == "0000-00-00 00:00")
                    {
                        projectInfo.prjDesc.nextRunTime = "";
                    }
                }
                else
                {
                    //if errorCode != BOTError.BOTError_Success , assumes it's a new project
                    //fill the projectInfo with the default setting
                    projectInfo.IsNewProject = true;
                    projectInfo.SetDefaultSetting();
                }
                projectInfo.FormatProjectstringInfo(false);
            }
            return errorCode;
        }
        //for remote backup
        public BOTError QueryProject(uint projectID, ref ProjectInfo projectInfo, String projectPath)
        {
            // Same flow, reading the project from projectPath; the remote QueryProjects overload
            // passes its network path.
            if (IsServerOK)
            {
                errorCode = (BOTError)callerWrapper.QueryProject(projectID, ref projectInfo.prjDesc, projectPath);
                if (errorCode == BOTError.BOTError_Success)
                {
                    projectInfo.projectID = projectID;
                    if (projectInfo.prjDesc.nextRunTime == "0000-00-00 00:00")
                    {
                        projectInfo.prjDesc.nextRunTime = "";
                    }
                }
                else
                {
                    //if errorCode != BOTError.BOTError_Success , assumes it's a new project
                    //fill the projectInfo with the default setting
                    projectInfo.IsNewProject = true;
                    projectInfo.SetDefaultSetting();
                }
                projectInfo.FormatProjectstringInfo(false);
            }
            return errorCode;
        }

        /// <summary>
        /// Fills a bare descriptor for the archive at arcTimestamp; no ProjectInfo is involved, so
        /// there is no next-run clearing or formatting.
        /// </summary>
        public BOTError QueryArchiveProject(uint prjId, ulong arcTimestamp, ref BOTEngineWrapper.ProjectDesc_Interop prjDesc, short scanVol)
        {
            if (IsServerOK)
            {
                errorCode = (BOTError)callerWrapper.QueryArchiveProject(prjId, arcTimestamp, ref prjDesc, scanVol);
            }
            return errorCode;
        }

        public BOTError QueryArchiveProject(uint prjId, ulong arcTimestamp, ref BOTEngineWrapper.ProjectDesc_Interop prjDesc, string path)
        {
            if (IsServerOK)
            {
                errorCode = (BOTError)callerWrapper.QueryArchiveProject(prjId, arcTimestamp, ref prjDesc, path);
            }
            return errorCode;
        }

        public BOTError QueryProjectRestoreInfo(uint prjId, ref BOTEngineWrapper.ProjectRestoreInfo_Interop rstInfo,short scanVol)
        {
            if (IsServerOK)
            {
                errorCode = (BOTError)callerWrapper.QueryProjectRestoreInfo(prjId, ref rstInfo, scanVol);
            }
            return errorCode;
        }

        /// <summary>
        /// Sorts the engine's projects into normal file backups (fBList) and normal computer
        /// backups (dRList); other types go into neither list. The lists hold MyOneBackup objects,
        /// each loaded through QueryProjectFromEngine.
        /// </summary>
        public void QueryMyBackups(ref ArrayList fBList, ref ArrayList dRList)
        {
            if ( IsServerOK)
            {
                errorCode = (BOTError)callerWrapper.QueryProjects(ref projects, true);
            }            
            // A failed listing returns before the lists are cleared, so they keep their earlier
            // contents; when IsServerOK is false this test sees the errorCode of an earlier call.
            if (errorCode != BOTError.BOTError_Success)
            {
                return;
            }

            fBList.Clear();
            dRList.Clear();

            for (int i = 0; i < projects.prjCount; i++)
            {
                MyOneBackup oneBackup = new MyOneBackup(projects.projectIdArray[i]);
                ProjectInfo prjInfo = oneBackup.QueryProjectFromEngine();
                if (prjInfo.prjDesc.projType == (uint)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_NORMALFILEBACKUP)
                {
                    fBList.Add(oneBackup);
                }
                else if (prjInfo.prjDesc.projType == (uint)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_NORMALCOMPUTERBACKUP)
                {
                    dRList.Add(oneBackup);
                }
            }
        }

        /// <summary>
        /// 
        /// Queries projects and gets the information from the engine
        /// </summary>
        /// <returns></returns>
        public int QueryProjects()
        {
            // Returns the project count, or 0 on a failed listing, which leaves listProjectInfo as
            // it was. A project whose own query fails is still added, reset to defaults and
            // flagged new, so a successful listing always yields prjCount entries. errorCode ends
            // up holding the last project's result.
            if (IsServerOK)
            {
                errorCode = (BOTError)callerWrapper.QueryProjects(ref projects, false);
            }
            if (errorCode != BOTError.BOTError_Success)
            {
                return 0;
            }
            listProjectInfo.Clear();
            for (int i = 0; i < projects.prjCount; i++)
            {
                ProjectInfo onePrj = new ProjectInfo();
                if (IsServerOK)
                {
                    errorCode = QueryProject(projects.projectIdArray[i], ref onePrj);
                }
                listProjectInfo.Add(onePrj);
            }
            return (int)projects.prjCount;//1.5.2 bugfix to int for 64platform
        }

        /// <summary>
        /// Same as QueryProjects(), with drvLetter passed both to the listing and to each project
        /// query as its scanVol.
        /// </summary>
        public int QueryProjects(short drvLetter)
        {
            if (IsServerOK)
            {
                errorCode = (BOTError)callerWrapper.QueryProjects(ref projects, false, drvLetter);
            }
            if (errorCode != BOTError.BOTError_Success)
            {
                return 0;
            }
            listProjectInfo.Clear();
            for (int i = 0; i < projects.prjCount; i++)
            {
                ProjectInfo onePrj = new ProjectInfo();
                if (IsServerOK)
                {
                    errorCode = QueryProject(projects.projectIdArray[i], ref onePrj, drvLetter);
                }
                listProjectInfo.Add(onePrj);
            }
            return (int)projects.prjCount;//1.5.2 bugfix to int for 64platform

        }
        //for remote backup
        public int QueryProjects(String networkPath,String username,String password)
        {
            // Unlike the other overloads, this skips the server check. A failed listing leaves
            // the list empty rather than reusing the projects of an earlier call.
            errorCode = (BOTError)callerWrapper.QueryProjects(ref projects, networkPath, username, password, false);
            listProjectInfo.Clear();
            if (errorCode != BOTError.BOTError_Success)
            {
                return 0;
            }
            // Each project is then read from networkPath; the credentials go only to the listing
            // call.
            for (int i = 0; i < projects.prjCount; i++)
            {
                ProjectInfo onePrj = new ProjectInfo();
                if (IsServerOK)
                {
                    errorCode = QueryProject(projects.projectIdArray[i], ref onePrj, networkPath);
                }
                listProjectInfo.Add(onePrj);
            }
            return (int)projects.prjCount;//1.5.2 bugfix to int for 64platform

        }
        /// <summary>
        /// Hands out the cache list itself rather than a copy: changes made through prj reach the
        /// cache, and the next QueryProjects clears and refills the same list the caller holds.
        /// </summary>
        public void GetProjects(ref List<ProjectInfo> prj)
        {
            prj = this.listProjectInfo;
        }

        /// <summary>
        /// Follows the CreateProject sequence with UpdateProject: format with isFromUI true, send,
        /// write the exclude file, then reload. A failed reload is turned into success, so the
        /// error dialog appears only for a failed update. A failed service check shows no dialog
        /// and returns the earlier errorCode.
        /// </summary>
        public BOTError SaveProject(uint prjId, ref ProjectInfo projectInf)
        {
            if (IsServerOK)
            {
                projectInf.FormatProjectstringInfo(true);
                errorCode = (BOTError)callerWrapper.UpdateProject(prjId, ref projectInf.prjDesc);
                if (errorCode == BOTError.BOTError_Success)
                {
                    projectInf.SaveExcludeFile(prjId);
                    QueryProject(prjId, ref projectInf);
                    // The update stands even when reloading the project fails.
                    errorCode = BOTError.BOTError_Success;
                }                
                if (errorCode != BOTError.BOTError_Success)
                {
                    CommonDialog.ShowError(errorCode, null);
                }
            }
            return errorCode;
        }

        /// <summary>
        /// Returns the engine's disc count for the descriptor, or 0 when the service check fails.
        /// </summary>
        public int NewProjectDiscCalculate(ref ProjectInfo projectInf)
        {
            int totalDisc = 0;
            if (IsServerOK)
            {
                totalDisc = callerWrapper.NewProjectDiscCalculate(ref projectInf.prjDesc);
            }
            return totalDisc;
        }
        #endregion

        /// <summary>
        /// Gets the all available restore points from the start of the backup till the params' timestamp
        /// 
        /// </summary>
        /// <param name="src"></param>
        /// <param name="srcTimeStamp"></param>
        /// <param name="dest"></param>
        public bool GetFullHistorySegment(ref BOTEngineWrapper.HistoryArray_Interop src, ulong srcTimeStamp, ref BOTEngineWrapper.HistoryArray_Interop dest)
        {

            // Calls the wrapper without checking IsServerOK.
            return callerWrapper.GetFullHistorySegment(ref src, srcTimeStamp, ref dest);
        }

        /// <summary>
        /// Only the engine removes the project; listProjectInfo keeps the entry until the next
        /// QueryProjects.
        /// </summary>
        public BOTError RemoveProject(uint prjId)
        {
            if (IsServerOK)
            {
                errorCode = (BOTError)callerWrapper.RemoveProject(prjId);
            }
            return errorCode;
        }

        /// <summary>
        /// The history queries return BOTError_ServiceIsNotOK directly when the service is down and
        /// leave errorCode untouched.
        /// </summary>
        public BOTError QueryProjectHistory(uint prjId, ref BOTEngineWrapper.HistoryArray_Interop historyArray)
        {
            if (IsServerOK)
            {
                return (BOTError)callerWrapper.QueryProjectHistory(prjId, ref historyArray);                
            }
            else
            {
                return BOTError.BOTError_ServiceIsNotOK;
            }
        }

        public BOTError QueryProjectHistory(uint prjId, ref BOTEngineWrapper.HistoryArray_Interop historyArray,short scanVol)
        {
            if (IsServerOK)
            {
                return (BOTError)callerWrapper.QueryProjectHistory(prjId, ref historyArray,scanVol);
            }
            else
            {
                return BOTError.BOTError_ServiceIsNotOK;
            }
        }

        public BOTError QueryIRProjectHistory(uint prjId, uint queryType, ref BOTEngineWrapper.HistoryArray_Interop historyArray)
        {
            if (IsServerOK)
            {
                return (BOTError)callerWrapper.QueryIRProjectHistory(prjId,queryType,ref historyArray);
            }
            else
            {
                return BOTError.BOTError_ServiceIsNotOK;
            }
        }
        

        public BOTError QueryProjectHistory(uint prjId, ref BOTEngineWrapper.HistoryArray_Interop historyArray,string networkPath)
        {
            if (IsServerOK)
            {
                return (BOTError)callerWrapper.QueryProjectHistory(prjId, ref historyArray, networkPath);
            }
            else
            {
                return BOTError.BOTError_ServiceIsNotOK;
            }
        }

        #region Disk Recover Methods
        /// <summary>
        /// Fills volsInfo_cs with the engine's disk and partition layout;
        /// ProjectInfo.SetOneClickComputerSource calls this before marking every volume selected.
        /// </summary>
        public BOTError GetDRVolumesInfo(ref BOTEngineWrapper.EntireComputerInf_Interop volsInfo_cs)
        {
            if (IsServerOK)
            {
                errorCode = (BOTError)callerWrapper.GetDRBackupVolumesInfo(ref volsInfo_cs);
            }
            return errorCode;
        }
        public void HibernateComputer()
        {
            callerWrapper.HibernateComputer();
        }

        public void SleepComputer()
        {
            callerWrapper.SleepComputer();
        }
        
        /// <summary>
        /// Shutdown and reboot go to ShutdownComputer with the enum value as a uint; sleep and
        /// hibernate use their own calls; any other value does nothing. None of these checks
        /// IsServerOK.
        /// </summary>
        public void ShutDownPC(ShutdownPCType shutdownPCType)
        {
            if (shutdownPCType == ShutdownPCType.ShutdownComputer)
            {
                callerWrapper.ShutdownComputer((uint)shutdownPCType);
            }
            else if (shutdownPCType == ShutdownPCType.SleepComputer)
            {
                TheOnlyManager.SleepComputer();
            }
            else if (shutdownPCType == ShutdownPCType.HibernateComputer)
            {
                TheOnlyManager.HibernateComputer();
            }
            else if (shutdownPCType == ShutdownPCType.RebootPC)
            {
                callerWrapper.ShutdownComputer((uint)shutdownPCType);
            }
        }

        #endregion

        #region Instant Recover
        /// <summary>
        /// Instant-recover calls follow the history pattern: BOTError_ServiceIsNotOK when the
        /// service is down, the wrapper's result otherwise.
        /// </summary>
        public BOTError IrStateRestore(uint pointId) 
        {
            if (IsServerOK)
            {
                return (BOTError)callerWrapper.IrStateRestore(pointId);
            }
            else
            {
                return BOTError.BOTError_ServiceIsNotOK;
            }
        }
        /// <summary>
        /// true calls IrEnable, false calls IrDisable.
        /// </summary>
        public BOTError IrEnable(bool isEnable)
        {
            if (IsServerOK)
            {
                if (isEnable == true)
                {
                    return (BOTError)callerWrapper.IrEnable();
                }
                else
                {
                    return (BOTError)callerWrapper.IrDisable();
                }
            }
            else
            {
                return BOTError.BOTError_ServiceIsNotOK;
            }
        }
       

        public BOTError QueryIRDependentStates(uint pointId, ref BOTEngineWrapper.HistoryArray_Interop hitoryList)
        {
            if (IsServerOK)
            {
                return (BOTError)callerWrapper.QueryIRDependentStates(pointId, ref hitoryList);
            }
            else
            {
                return BOTError.BOTError_ServiceIsNotOK;
            }

        }
        
        /// <summary>
        /// Refreshes the project cache, then adds every restorable point of each image-recovery
        /// project to restorepointCollection. Existing items are kept, and the new ones go in front
        /// of them.
        /// </summary>
        public void GetIRRestorepointlist(ref System.Collections.ObjectModel.ObservableCollection<RestorePoint> restorepointCollection)
        {
            if(TheOnlyManager.QueryProjects()==0)
            {
                return;
            }
            // One history buffer is reused for all projects; each successful query overwrites it
            // before its points are read.
            BOTEngineWrapper.HistoryArray_Interop historyArray = new BOTEngineWrapper.HistoryArray_Interop();
            TheOnlyManager.GetProjects(ref listProjectInfo);

            for (int count = 0; count < listProjectInfo.Count; count++)
            {
                if (listProjectInfo[count].prjDesc.projType == (int)BOTEngineWrapper.ProjectType_Interop.ImageRecovery)
                {
                    QueryIrPointsType type = BOT.QueryIrPointsType.queryRestorable;
                    if (TheOnlyManager.QueryIRProjectHistory(listProjectInfo[count].projectID, (uint)type, ref historyArray) == BOTError.BOTError_Success)
                    {
                        for (int i = 0; i < historyArray.historyArray.Length; i++)
                        {
                            BOTEngineWrapper.ProjectHistory_Interop oneHistoryInfo = new BOTEngineWrapper.ProjectHistory_Interop();
                            oneHistoryInfo = historyArray.historyArray[i];
                            // The description defaults to the automatic text; only manual points
                            // use their stored description. A state type outside the four cases
                            // gets an empty type label.
                            string tStrDesc = System.Windows.Application.Current.TryFindResource("strAutomatic") as string;
                            string tStrType = "";

                            switch ((IRSavePointType)oneHistoryInfo.irPointInfo.irStateType)
                            {
                                case IRSavePointType.manual:
                                    tStrDesc = oneHistoryInfo.irPointInfo.irStateDesc;
                                    tStrType = System.Windows.Application.Current.TryFindResource("strManual") as string;
                                    break;
                                case IRSavePointType.automatic:
                                    tStrType = System.Windows.Application.Current.TryFindResource("strAutomatic") as string;
                                    break;
                                case IRSavePointType.beforerestore:
                                    tStrType = System.Windows.Application.Current.TryFindResource("strBeforeRestore") as string;
                                    break;
                                case IRSavePointType.beforeundo:
                                    tStrType = System.Windows.Application.Current.TryFindResource("strBeforeUndo") as string;
                                    break;
                            }

                            RestorePoint restorepoint = new RestorePoint()
                            {

                                PointDate = Utils.GetLocalTimeStamp((long)oneHistoryInfo.runTimeStamp),
                                Description = tStrDesc,
                                BackupType = tStrType,
                                IRStateId = oneHistoryInfo.irPointInfo.irStateId,
                                RunTimeStamp = oneHistoryInfo.runTimeStamp
                            };
                            // Inserting at index 0 reverses the engine's order: points A, B, C end
                            // up as C, B, A, ahead of the collection's earlier items.
                            restorepointCollection.Insert(0, restorepoint);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
