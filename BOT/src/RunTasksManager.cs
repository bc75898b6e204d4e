/*
 * Polls a task queue and runs one queued task at a time. InitializeCheckTaskTimerClock tries a
 * task at once and then starts a background-priority timer that retries every four seconds.
 * RunTask pops a task only while no task is running and the main UI is not busy. LaunchTask then
 * loads the project and shows a modal notify window that carries the run. The static isTaskRunning
 * flag is shared by all of these, and keeps a second task from starting while a dialog is open.
 * When the app was not started by handle and no task turns up within two minutes of the timer
 * starting, the application shuts down.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using DiskWrap;
using Valletra.WPF.Windows.Interop;

namespace BOT
{
    public class RunTasksManager
    {
        /// <summary>
        /// Set to true before a launch; while it is true, neither RunTask nor the timer tick starts
        /// anything.
        /// </summary>
        public static bool isTaskRunning = false;
        private DispatcherTimer timerClock;
        public static bool appSessionEnd = false;
        public static bool IsPowerModesResume = false;

        /// <summary>
        /// Static start time of the polling timer, read by GetTimeSpent for the two-minute shutdown
        /// check.
        /// </summary>
        private static DateTime tStart;

        /// <summary>
        /// For backups, the project is fetched from the engine first. DR volume info is loaded
        /// before a project that backs up volumes (types 1 and 3, or a DR task) is run. Express
        /// projects are saved back after their source is reset.
        /// </summary>
        private static void SetProjectInfo(TaskInfo taskInfo)
        {
            // Only backup tasks are changed here; restore tasks keep the TaskInfo as given.
            if (taskInfo.isBackup)
            {
                MyOneBackup myBackup = new MyOneBackup(taskInfo.projectId);
                // projectInfo is replaced by the engine's copy, so the type checks below and isDR
                // use the engine's project type.
                taskInfo.projectInfo = myBackup.QueryProjectFromEngine();

                if (taskInfo.isDR || (int)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_ONECLICKCOMPUTERBACKUP == taskInfo.projectInfo.prjDesc.projType || (int)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_NORMALCOMPUTERBACKUP == taskInfo.projectInfo.prjDesc.projType)
                {
                    InitDREngine();
                }

                if ((int)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_ONECLICKCOMPUTERBACKUP == taskInfo.projectInfo.prjDesc.projType)   //Express Recovery
                {
                    taskInfo.projectInfo.SetOneClickComputerSource();
                    ProjectManager.TheOnlyManager.SaveProject(taskInfo.projectInfo.projectID, ref taskInfo.projectInfo);
                }
                else if ((int)BOTEngineWrapper.ProjectType_Interop.PROJECTTYPE_FFULLBACKUP == taskInfo.projectInfo.prjDesc.projType)   //lasthour Express Recovery
                {
                    ProjectManager.TheOnlyManager.SaveProject(taskInfo.projectInfo.projectID, ref taskInfo.projectInfo);
                }
            }
        }

        private static void InitDREngine()
        {
            ListDisk.GetDRVolumesInfo();
        }

        public static bool LaunchTask(TaskInfo taskInfo)
        {
            // SetProjectInfo runs before the NotifyWindow is built, so the window gets the project
            // loaded from the engine.
            SetProjectInfo(taskInfo);
            isTaskRunning = true;

            NotifyWindow notifyDlg = new NotifyWindow(taskInfo);
            Window wndMain = Application.Current.MainWindow as MainWindow;
            notifyDlg.Owner = wndMain;
            notifyDlg.ShowInTaskbar = false;

            bool? bRet = true;

            try
            {
                // A minimized main window is restored first because it owns the modal notify
                // window.
                if (wndMain.WindowState == WindowState.Minimized)
                {
                    wndMain.WindowState = WindowState.Normal;
                    wndMain.Show();
                }
                // Asks Windows to keep the display on for as long as this thread's continuous
                // state stays set, so the screen does not turn off during the run.
                Win32.SetThreadExecutionState(Win32.EXECUTION_STATE.ES_DISPLAY_REQUIRED |
                                              Win32.EXECUTION_STATE.ES_CONTINUOUS);
                // ShowDialog blocks until the notify window closes. The dispatcher timer keeps
                // ticking meanwhile, which is why the tick checks isTaskRunning.
                bRet = notifyDlg.ShowDialog();
            }
            catch (Exception ex)
            {
                CommonDialog.ShowOKCancelDlg("", ex.Message, false, null);
            }

            // bRet starts as true, so when an exception is caught before ShowDialog returns, the
            // method still reports true. A dialog closed with false or null gives false.
            return bRet.HasValue && bRet.Value;
        }

        public void InitializeCheckTaskTimerClock()
        {
            // The first RunTask call comes before the timer exists. If it launches a task,
            // ShowDialog blocks here and the timer starts only after that dialog closes.
            RunTask();
            timerClock = new DispatcherTimer(DispatcherPriority.Background);
            timerClock.Interval = new TimeSpan(0, 0, 4);
            timerClock.IsEnabled = true;
            tStart = DateTime.Now;
            timerClock.Tick += new EventHandler(DT_CheckTask_Tick);
            timerClock.Start();
        }

        public TimeSpan GetTimeSpent()
        {
            return DateTime.Now - tStart;
        }

        private void DT_CheckTask_Tick(object sender, EventArgs e)
        {
            // A tick while a task is running does nothing; otherwise it tries the next queued
            // task.
            if (false == isTaskRunning)
            {
                if (false == RunTask())
                {
                    //Task to run was not found
                    if (!App.isRunByHandle)
                    {
                        // The app quits once two minutes have passed since the timer started,
                        // when it was not started by handle.
                        if(GetTimeSpent().TotalMinutes >= 2)
                        {
                            timerClock.Stop();
                            Application.Current.Shutdown();
                        }
                    }
                }
            }
        }

        public static bool RunTask()
        {
            bool isRunTask = false;

            if (!isTaskRunning && !App.MainUIIsBusy)
            {
                TaskInfo taskInfo = new TaskInfo();

                lock (taskInfo)
                {
                    if (TaskQueue.Instance.PopTask(ref taskInfo))
                    {
                        // A popped task that is neither a saved-project backup nor has a task file
                        // is dropped, and RunTask returns false. For example, new TaskInfo(0, 0)
                        // has projectId 0 and an empty projectFile, so it is never launched.
                        if (taskInfo.HasBackupTask() || !string.IsNullOrEmpty(taskInfo.projectFile))
                        {
                            isTaskRunning = true;
                            isRunTask = LaunchTask(taskInfo);
                        }
                    }
                }
            }

            return isRunTask;
        }
    }
}
