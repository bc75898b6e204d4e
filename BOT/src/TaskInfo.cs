/*
 * Describes one queued backup or restore task: a project id or task file, whether it is a backup,
 * optional disaster-recovery restore data, and shutdown and schedule settings. Each constructor
 * with arguments goes through SetTaskInfo, which makes isProject depend on a nonzero project id.
 * isDR and HasBackupTask derive their answers from these fields.
 */
using System.Windows;
using System.Windows.Threading;
using DiskWrap;
using Valletra.WPF.Windows.Interop;

namespace BOT
{
    public class TaskInfo
    {
        public string projectFile;
        public uint projectId;
        public bool isBackup = true;
        public bool isProject = true;
        public ProjectInfo projectInfo = new ProjectInfo();
        public BOTEngineWrapper.ProjectRestoreData_Interop prjDR = default(BOTEngineWrapper.ProjectRestoreData_Interop);
        /// <summary>
        /// Set only by the DR restore constructor; it makes isDR true for any id other than 1, 2 or
        /// 3.
        /// </summary>
        private bool isPrjDRSet;
        private bool isSchedule = false;
        private ushort shutdown;

        public bool IsSchedule
        {
            get
            {
                return isSchedule;
            }
            set
            {
                isSchedule = value;
            }
        }

        public TaskInfo()
        {
        }

        /// <summary>
        /// Backup of a saved project with an empty projectFile. An id of 0 therefore gives a task
        /// that HasBackupTask rejects and RunTask never launches.
        /// </summary>
        public TaskInfo(uint backupProjectId, ushort shutdownReq)
        {
            SetTaskInfo(true, "", backupProjectId);
            ShutdownAfterBackup = shutdownReq;
        }

        /// <summary>
        /// Restore from a task file. projectId is 0, so isProject is false and InitProgress takes
        /// the task-file path.
        /// </summary>
        public TaskInfo(string restoreProjectFile)
        {
            SetTaskInfo(false, restoreProjectFile, 0);
        }

        /// <summary>
        /// Restore of a saved project with disaster-recovery data. isPrjDRSet makes isDR true
        /// unless the id is 2 or 3.
        /// </summary>
        public TaskInfo(uint restoreProjectId, BOTEngineWrapper.ProjectRestoreData_Interop prjDRRestore)
        {
            SetTaskInfo(false, "", restoreProjectId);
            prjDR = prjDRRestore;
            isPrjDRSet = true;
        } 

        private void SetTaskInfo(bool isBackup, string projectFile, uint projectId)
        {
            this.isBackup = isBackup;
            this.projectFile = projectFile;
            this.projectId = projectId;
            if (projectId != 0) isProject = true;
            else isProject = false;
        }

        /// <summary>
        /// The checks run in order: ids 1, 2 and 3 decide at once, then DR data, then a task file
        /// means false, then the project type. For example, id 5 with no DR data, an empty
        /// projectFile and a one-click or normal computer backup project gives true.
        /// </summary>
        public bool isDR
        {
            get
            {
                if (1u == projectId)
                {
                    return true;
                }
                else if (2u == projectId)
                {
                    return false;
                }
                else if (3u == projectId)
                {
                    return false;
                }

                if (isPrjDRSet)
                {
                    return true;
                }

                if (!string.IsNullOrEmpty(projectFile))
                {
                    return false;
                }

                if (projectInfo == null)
                {
                    return false;
                }

                if ((int)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_ONECLICKCOMPUTERBACKUP == projectInfo.prjDesc.projType || (int)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_NORMALCOMPUTERBACKUP == projectInfo.prjDesc.projType)   //Express Recovery or Image Recovery
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Only backups of a saved project count; RunTask also launches a restore from a task file.
        /// </summary>
        public bool HasBackupTask()
        {
            bool isBackupTask = false;

            if (isBackup && projectId != 0)
            {
                isBackupTask = true;
            }

            return isBackupTask;
        }

        public ushort ShutdownAfterBackup
        {
            get
            {
                return shutdown;
            }
            set
            {
                shutdown = value;
            }
        }
    }
}
