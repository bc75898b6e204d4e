/*
 * Runs a restore as an ActionProgress of the restore action type. InitProgress either fills fixed
 * progress values in test mode or starts the engine, checks that the backup source can be reached,
 * and then sets up the restore from a saved project or, through SetupTask, from a task file. For a
 * disaster-recovery restore whose destination is an optical drive, CheckSourceIsExist keeps asking
 * for a disc until the drive is ready or the user cancels. The restore destination is held in a
 * tagRestoreDestination field and exposed as a string property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Resources;
using System.Windows.Markup;
using System.IO;

namespace BOT
{
    public class RestoreAction : ActionProgress
    {
        /// <summary>
        /// Backing store for RestoreDestination; the property reads and writes its
        /// strRestoreDestination field directly.
        /// </summary>
        tagRestoreDestination restoreDestination;

        public string RestoreDestination
        {
            get
            {
                return restoreDestination.strRestoreDestination;
            }
            set
            {
                restoreDestination.strRestoreDestination = value;
            }
        }

        public RestoreAction(Window wndParent)
            : base(wndParent, BOTEngineWrapper.ActionType.ACTION_RESTORE)
        {
        }

        public override void InitProgress(TaskInfo taskInfo)
        {
            base.InitProgress(taskInfo);

            // Test mode never touches the engine, so the progress display can be driven by these
            // fixed values without a real restore.
            if (App.sTestMode)
            {
                tsTotal = DateTime.Now.AddMinutes(1) - tStart;
                progressInfo.info.fileCopyed = 1;
                progressInfo.info.fileRemaining = 100;
                progressInfo.info.bytesRemaining = 1048576;
                progressInfo.strCurRate = "4";
            }
            else
            {
                // The && short-circuits: if InitEngine fails, no disc check runs. If the user
                // cancels the disc prompt, neither a project nor a task is set up.
                if (InitEngine(true) && CheckSourceIsExist())
                {
                    // isProject is true only when the task has a nonzero project id; otherwise the
                    // task file in projectFile drives the restore.
                    if (taskInfo.isProject)
                    {
                        SetupProject(taskInfo);
                    }
                    else
                    {
                        SetupTask(taskInfo.projectFile, true);
                    }
                }
            }

            // tStart is taken after setup, so time spent starting the engine or waiting at the
            // disc prompt does not count as restore time.
            tStart = DateTime.Now;
        }

        /// <summary>
        /// A null project file registers the callbacks without starting a task. If the engine
        /// refuses the task, the action is marked failed and finished before the callbacks are
        /// registered, as a refused run is.
        /// </summary>
        private void SetupTask(string projectFile, bool startTask)
        {
            if (projectFile != null)
            {
                // CreateTask fills nTaskID, which TaskControl later uses to run the task.
                if (!CreateTask(projectFile, ref nTaskID))
                {
                    errorInfo.nErrNum = (int)BOTError.BOTError_InvalidParameters;
                    errorInfo.strkey = errorArray.GetResourceKey((BOTError)errorInfo.nErrNum);
                    IsFailed = true;
                    IsFinish = true;
                    return;
                }
            }
            else
            {
                startTask = false;
            }

            // Callbacks are registered before the run command is sent, so they are already in
            // place when the task starts.
            SetUpEngineCallBack();

            if (startTask)
            {
                BOTEngineWrapper.TaskCtlCmdData_Interop ctlData = new BOTEngineWrapper.TaskCtlCmdData_Interop();
                ctlData.taskCtl = (uint)BOTEngineWrapper.CTLACT.TASK_CTL_RUN;

                Engine.callerWrapper.TaskControl(nTaskID, ref ctlData);
            }
        }

        /// <summary>
        /// Returns false only when the user cancels the disc prompt. Non-DR restores, and DR
        /// restores to a non-optical destination, return true without any check.
        /// </summary>
        private bool CheckSourceIsExist()
        {
            if (taskInfo.isDR)
            {
                if (Utils.IsOpticalPath(taskInfo.prjDR.prjDesc.destination))
                {
                    // The outer loop tests the destination path again after every ready drive, so
                    // a disc that is ready but lacks the path brings the prompt back.
                    while (!FileOperate.IsPathExists(taskInfo.prjDR.prjDesc.destination))
                    {
                        discSpan.backupSetTime = taskInfo.prjDR.rstTimeStamp;
                        discSpan.needDisc = (int)BOTEngineWrapper.DS_SPAN_STAT_INFO.DS_VALID_SPAN_FOR_SET;
                        // The first character of the destination is taken as the drive letter. For
                        // a destination on drive E, the char code 69 also becomes nDriveno for the
                        // tray calls.
                        discSpan.drvLetter = ((taskInfo.prjDR.prjDesc.destination))[0];
                        discSpan.isCancel = false;

                        short nDriveno = (short)taskInfo.prjDR.prjDesc.destination[0];

                        while (true)
                        {
                            // Each attempt opens the tray and shows the disc-span prompt. It then
                            // closes the tray and checks whether the drive reports ready; a drive
                            // that is not ready repeats the cycle.
                            ProjectManager.TheOnlyManager.OpenTray(nDriveno);
                            ShowDiscSpan();
                            if (discSpan.isCancel)
                            {
                                // A cancel from the prompt is recorded on the action itself before
                                // returning false.
                                isCancel = true;
                                return false;
                            }
                            else
                            {
                                ProjectManager.TheOnlyManager.CloseTray(nDriveno);
                                System.IO.DriveInfo dInfo = new System.IO.DriveInfo(taskInfo.prjDR.prjDesc.destination);
                                if (dInfo.IsReady)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }
    }
}
