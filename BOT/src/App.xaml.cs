using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Threading;
using System.Windows.Threading;
using Valletra.WPF.Windows.Interop;
using Microsoft.Win32;


namespace BOT
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    /// 
    public partial class App : Application
    {
        #region fields
        /// <summary>
        /// Set by the "test" switch and cleared by "run"; "run" is checked later, so it wins when
        /// both are given.
        /// </summary>
        public static bool sTestMode = false;

        public static bool sTreeFinish = false;
        /// <summary>
        /// Becomes false whenever any command-line argument is present.
        /// </summary>
        public static bool isRunByHandle = true;
        static bool isLoadLanguage = false;
        public static bool isCheckForUpdates = false;
        public static bool isShowLearnMore = false;
        public static Config config = new Config();
        int uPrevMode;
        public static SplashWindow splash = null;
        private static SplashScreen EarlySplashWithoutRuntimeText;
        #endregion fields

  
        #region Constructor and Destructor
        public App()
            : base() {
            config.SetThreadLanguage();
        }

        /// <summary>
        /// Runs on finalization: restores the error mode saved at startup and releases the
        /// single-instance mutex.
        /// </summary>
        ~App() {
            Win32.SetErrorMode(uPrevMode);
            Utils.ReleaseRunningMutex();
        }

        #endregion Constructor and Destructor

        #region Properties
        public static bool MainUIIsBusy { get; set; }
        public static bool IsSuppressFirstLaunch { get; set; }
        
        #endregion Properties

        /// <summary>
        /// While a task runs, the session end is refused: the user is told, and RunTasksManager is
        /// flagged so the task can react.
        /// </summary>
        private void Application_SessionEnding(object sender, SessionEndingCancelEventArgs e)
        {
            if (RunTasksManager.isTaskRunning)
            {
                CommonDialog.ShowOKCancelDlg(Application.Current.Resources["strProductName"] as string,
                    Application.Current.Resources["strSessionEndMessage"] as string, false);
                RunTasksManager.appSessionEnd = true;
                e.Cancel = true;                
            }
        }

        private static void OnSessionEnded(object sender, SessionEndedEventArgs e)
        {
            // System is about to shutdown or log off, so some immediate cleanup may be required.
            switch (e.Reason)
            {
                case SessionEndReasons.Logoff:
                    // User is logging off
                    break;
                case SessionEndReasons.SystemShutdown:
                    // System is about to shutdown
                    break;
                default:
                    break;
            }
        }

        private static void OnEventsThreadShutdown(object sender, EventArgs e)
        {
            // Code here that depends on the SystemEvents class still being available can't 
            //  rely on this class library's Finalizer, since the SystemEvents class depends
            //  on receiving Windows Messages, which happen on the thread that got shutdown.            
            UnregisterFromSystemEvents();
        }

        public static void RegisterForSystemEvents()
        {
            SystemEvents.EventsThreadShutdown += new EventHandler(OnEventsThreadShutdown);
            SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(OnPowerModeChanged);
            SystemEvents.SessionEnded += new SessionEndedEventHandler(OnSessionEnded);            
        }

        private static void OnSessionEnding(object sender, SessionEndingEventArgs e)
        {
            // No cleanup is required if we aren't cancelling the session.
            e.Cancel = false;

            switch (e.Reason)
            {
                case SessionEndReasons.Logoff:
                    // User is logging off
                    break;
                case SessionEndReasons.SystemShutdown:
                    // System is being shutdown
                    break;
                default:
                    break;
            }
        }

        private static void UnregisterFromSystemEvents()
        {
            SystemEvents.EventsThreadShutdown -= new EventHandler(OnEventsThreadShutdown);
            SystemEvents.PowerModeChanged -= new PowerModeChangedEventHandler(OnPowerModeChanged);
            SystemEvents.SessionEnding -= new SessionEndingEventHandler(OnSessionEnding);
            SystemEvents.SessionEnded -= new SessionEndedEventHandler(OnSessionEnded);
        }

        /// <summary>
        /// Only Resume matters, and only while a task is running. Suspend and power-source changes
        /// are ignored.
        /// </summary>
        static void OnPowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case PowerModes.Resume:
                    // The workstation returns from Suspend or Hibernate.
                    if (RunTasksManager.isTaskRunning)
                    {
                        RunTasksManager.IsPowerModesResume = true;
                    }
                    break;
                case PowerModes.StatusChange:
                    // This fires when there is a change to the system's power supply,
                    //  such as wall adaptor connected or removed, changed power source
                    //  from AC to battery or vice versa.
                    break;
                case PowerModes.Suspend:
                    // The workstation is about to enter standby.
                    break;
                default:
                    break;
            }
        }

        
        /// <summary>
        /// The command line is parsed first because its flags (update check, about, test mode)
        /// decide which path startup takes.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            ProcessCommandLine(e.Args);

            if (e.Args.Length > 0)
            {
                isRunByHandle = false; 
            }


            // An update check skips the single-instance mutex, so it can run beside an open
            // window.
            if (isCheckForUpdates == false)
            {
                if (Utils.RegisterRunningMutex("Sonic_BOTUI.1") == false)
                {
                    // A second instance hands over through the client channel, brings the running
                    // window forward and exits.
                    BoTInterProcessCommunication.OpenClientChannel();
                    Utils.SetAlreadyRunningWindowForeground();

                    Shutdown();
                    return;
                }
            }

            // Any exception from these checks is swallowed, and startup goes on to the full UI.
            try
            {
                if (config.CheckLaunch() == false)
                {
                    Shutdown();
                    return;
                }

                if (isCheckForUpdates)
                {
                    RxCertificates.CheckForUpdates(true);
                    // Keeps the process alive for 60 s (60 * 1000 ms) after starting the update
                    // check, then exits.
                    Thread.Sleep(60 * 1000);
                    Shutdown();
                    return;
                }

                if (isShowLearnMore)
                {
                    config.LoadLanguage();
                    // If the window throws after this, the catch lets startup continue, and this
                    // flag stops the language from loading twice.
                    isLoadLanguage = true;


                    LearnMoreWindow wnd = new LearnMoreWindow(false);
                    wnd.ShowDialog();
                    Shutdown();
                    return;
                }
            }
            catch
            {
            }

            // A bare splash shows before the language and the server channel load. It is closed
            // only after SplashWindow is up, so no gap appears.
            EarlySplashWithoutRuntimeText = new SplashScreen(PConfig.GetOemSplashRelativePath());
            EarlySplashWithoutRuntimeText.Show(true);


            BoTInterProcessCommunication.OpenServerChannel();

            if (isLoadLanguage == false)
            {
                config.LoadLanguage();
            }



            splash = new SplashWindow();
            //
            splash.Show();

            if (EarlySplashWithoutRuntimeText != null)
            {
                EarlySplashWithoutRuntimeText.Close(TimeSpan.Zero);
                EarlySplashWithoutRuntimeText = null;
            }



            // Disable system error pop-ups and error windows. This will force API to return errors
            // and makes the process fail rather than to show a pop-up or error window.
            // http://msdn.microsoft.com/en-us/library/ms680621.aspx
            uPrevMode = Win32.SetErrorMode(Win32.SetErrorModes.SEM_FAILCRITICALERRORS | Win32.SetErrorModes.SEM_NOOPENFILEERRORBOX);



            // Set the first launch to true and then set it to false afterthe
            // next window loads. We cannot reliably set these values on exit.
            // So for the first launch user we will be changing the setting as 
            // opposed to setting the default to true.
            // because if we changed the default the next time he upgrades the user
            // will be treated like a new user
            BOT.Properties.Settings.Default.IsFirstLaunch = string.IsNullOrEmpty(BOT.Properties.Settings.Default.FirstLaunchDate);

            // Hooked up only after startup has passed every early-exit path, as is the main
            // window, which WPF builds from StartupUri once OnStartup returns.
            SessionEnding += new SessionEndingCancelEventHandler(Application_SessionEnding);
            RegisterForSystemEvents();
            StartupUri = new Uri("MainWindow.xaml", UriKind.Relative);
        }

        /// <summary>
        /// Parses the command line and queues a backup or restore task when one is requested
        /// </summary>
        public static void ProcessCommandLine(string[] args)
        {            
            TaskInfo taskInfo = new TaskInfo(); 
            CmdLineParser parser = new CmdLineParser();

            parser.ProcessCommandLine(args);
            if (parser["umib"] != null)
            {
                isCheckForUpdates = true;
            }

            if (parser["about"] != null)
            {
                isShowLearnMore = true;
            }
                        
            if (parser["backup"] != null)
            {
                taskInfo.isBackup = true;
            }

            if (parser["test"] != null)
            {
                sTestMode = true;                
            }
            if (parser["run"] != null)
            {
                sTestMode = false;
            }            

			// "restore" clears isBackup even when "backup" was also given. Only the first value is
			// used.
			if (parser["restore"] != null)
			{
                taskInfo.isBackup = false;
                ArrayList strList = parser["restore"];
                if (strList.Count > 0)
                {
                    taskInfo.projectFile = strList[0] as string;
                }
			}            

          if(parser["project"] != null)
			    {
            taskInfo.isProject = true;
            taskInfo.IsSchedule = true;
            IsSuppressFirstLaunch = true;
              
            ArrayList strList = parser["project"];
            if (strList.Count > 0)
            {
              // Convert.ToUInt32 returns 0 for null and throws on text that isn't a number or lies
              // outside the uint range.
              taskInfo.projectId = Convert.ToUInt32(strList[0] as String);
            }
			    }            

            // A task is queued for a backup with a nonzero project id, and for a restore from a
            // task file, as the restore wizard launches one. A missing id or file queues nothing.
            if (taskInfo.isBackup && taskInfo.projectId != 0)
            {
                TaskQueue.Instance.PushTask(ref taskInfo);
            }
            else if (!taskInfo.isBackup && !string.IsNullOrEmpty(taskInfo.projectFile))
            {
                taskInfo = new TaskInfo(taskInfo.projectFile);
                TaskQueue.Instance.PushTask(ref taskInfo);
            }
        }
    }
}
