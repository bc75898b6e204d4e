/*
 * Wraps one backup project, a project ID plus its ProjectInfo, and drives it through
 * ProjectManager.TheOnlyManager. QueryProjectFromEngine loads the info and marks a missing
 * one-click project as new. RunNow and SaveProject first create a new project, which assigns
 * projectID by ref, and then run or save it.
 */
using System;
using System.Collections;
using System.Windows;
using BOTEngineWrapper;

namespace BOT
{
	public class MyOneBackup : ICloneable
	{
		ProjectType_Interop mProjectType = ProjectType_Interop.EntireComputer;
		uint projectID = 1;
		public ProjectInfo projectInfo = new ProjectInfo();

		public MyOneBackup()
		{
		}

		/// <summary>
		/// The copy gets its projectInfo from ProjectInfo.Clone; the as cast leaves it null if that
		/// result is not a ProjectInfo.
		/// </summary>
		public object Clone()
		{
			MyOneBackup copy = new MyOneBackup();
			copy.mProjectType = mProjectType;
			copy.projectID = projectID;
			copy.projectInfo = projectInfo.Clone() as ProjectInfo;
			return copy;
		}

		public void Init()
		{
			mProjectType = ProjectType_Interop.EntireComputer;
			projectID = 1;
			projectInfo = new ProjectInfo();
		}

		public MyOneBackup(ProjectType_Interop projectType)
		{
			mProjectType = projectType;
			projectInfo.prjDesc.projType = (int)projectType;

			// FilesAndFolders and EntireComputer take their IDs from Utils, and ImageRecovery is
			// fixed at 3. Any other type keeps 1. Every type ends as a full incremental backup.
			if (projectType == ProjectType_Interop.FilesAndFolders || projectType == ProjectType_Interop.AdvancedFilesAndFolders)
			{
				if (projectType == ProjectType_Interop.FilesAndFolders)
				{
					projectID = Utils.GetOneClickFilesProjectID();
				}
			}
			else if (projectType == ProjectType_Interop.EntireComputer)
			{
				projectID = Utils.GetOneClickEntireComputerProjectID();
				projectInfo.prjDesc.projType = (int)ProjectType_Interop.EntireComputer;
				projectInfo.prjDesc.projTaskType = 1;
			}
			else if (projectType == ProjectType_Interop.ImageRecovery)
			{
				projectID = 3;
				projectInfo.prjDesc.projType = (int)ProjectType_Interop.ImageRecovery;
			}

			projectInfo.prjDesc.incrementalType = (int)ProjectIncrementalType_Interop.ProjectIncrementalType_Full;
		}

		public MyOneBackup(uint prjID)
		{
			projectID = prjID;
		}

		public uint ProjectID
		{
			get
			{
				return projectID;
			}
			set
			{
				projectID = value;
			}
		}

		public ProjectType_Interop ProjectType
		{
			get
			{
				return mProjectType;
			}
			set
			{
				mProjectType = value;
			}
		}

		public ProjectInfo QueryProjectFromEngine()
		{
			BOTError err = ProjectManager.TheOnlyManager.QueryProject(projectID, ref projectInfo);
			// On a failed query, only the one-click types are flagged new, so the next RunNow or
			// SaveProject creates them. ProjectType is then reset from prjDesc.projType either
			// way.
			if (err != BOTError.BOTError_Success)
			{
				if (mProjectType == ProjectType_Interop.FilesAndFolders || mProjectType == ProjectType_Interop.EntireComputer || mProjectType == ProjectType_Interop.ImageRecovery)
				{
					projectInfo.IsNewProject = true;
				}
			}

			ProjectType = (ProjectType_Interop)projectInfo.prjDesc.projType;
			return projectInfo;
		}

		public void RunNowTestMode()
		{
			TaskInfo task = new TaskInfo();
			RunTasksManager.LaunchTask(task);
		}

		public void RunNow()
		{
			BOTError err = BOTError.BOTError_Success;
			if (projectInfo.IsNewProject)
			{
				if (projectInfo.prjDesc.projType == (int)ProjectType_Interop.EntireComputer)
				{
					projectInfo.SetOneClickComputerSource();
				}

				err = ProjectManager.TheOnlyManager.CreateProject(ref projectInfo, ref projectID);
				if (err == BOTError.BOTError_Success)
				{
					projectInfo.IsNewProject = false;
				}
			}

			// Test mode launches an empty TaskInfo, even after a failed create. err still holds
			// that create result, so the failure is reported below.
			if (App.sTestMode)
			{
				RunNowTestMode();
			}
			else if (err == BOTError.BOTError_Success)
			{
				err = ProjectManager.TheOnlyManager.RunNow(projectID, projectInfo.prjDesc.shutdown);
			}

			if (err == BOTError.BOTError_Success)
			{
				// After a successful run the project is queried again, so projectInfo matches the
				// engine.
				QueryProjectFromEngine();
			}
			else
			{
				ErrorWindow.FormatErrorMessage("strTextRunPepojectFailed", (int)err, Application.Current.MainWindow);
			}
		}

		public BOTError SaveProject()
		{
			BOTError err = BOTError.BOTError_Success;
			if (projectInfo.IsNewProject)
			{
				// Creation errors are shown here; save errors are only returned.
				err = ProjectManager.TheOnlyManager.CreateProject(ref projectInfo, ref projectID);
				if (err != BOTError.BOTError_Success)
				{
					CommonDialog.ShowError(err, null);
				}
			}
			else if (err == BOTError.BOTError_Success)
			{
				err = ProjectManager.TheOnlyManager.SaveProject(projectID, ref projectInfo);
			}

			return err;
		}

		public static bool CheckSourceAndDestPath(ArrayList listSource, string destination)
		{
			bool bSameVolume = false;
			foreach (string source in listSource)
			{
				// A match is exact or on the destination's first two characters, compared
				// case-sensitively. For example, sources C: and D:\Data with destination
				// C:\Backups match on C:, so the message is shown and the method returns false.
				if (source == destination || (destination.Length >= 2 && source == destination.Substring(0, 2)))
				{
					bSameVolume = true;
					break;
				}
			}

			if (bSameVolume)
			{
				Utils.ShowOkMessage("strBOTError_BACKUP_TO_SAME_VOLUME");
			}

			return !bSameVolume;
		}
	}
}
