/*
 * Drives a native backup engine from a WPF client and turns its progress and callbacks into window
 * updates and dialogs. FilesContent reads the chosen categories and folder paths from two controls
 * and joins them into one comma-separated string. Engine keeps a static CallerWrapper that every
 * instance shares: InitEngine creates it once, most calls pass through it, and reading IsServerOK
 * can show a message and shut the application down. ActionProgress builds on Engine: it runs a
 * one-second DispatcherTimer, registers delegates as native callbacks and polls task progress into
 * a ProgressInfo. The callbacks set IsFinish, IsFailed and isCancel, and error and disc-change
 * dialogs are moved onto the UI thread.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using Valletra.WPF.Windows.Interop;
using BOTEngineWrapper;

namespace BOT

{
    /// <summary>
    /// Holds the category bar and folder list passed to Init, and every other method reads through
    /// them, so Init must run first.
    /// </summary>
    public class FilesContent
    {
        private FileCategoryBar fileCategoryBar;
        private FolderList folderList;
        /// <summary>
        /// Reads and writes the public strContent field directly, so both names always hold the
        /// same value.
        /// </summary>
        public string SelectedContent
        {
            get { return strContent; }
            set { strContent = value; }
        }
        /// <summary>
        /// Rebuilt from the folder list by AddIncludeSrcPath on each IsSelectSource or GetContent
        /// call, so entries added here directly do not survive the next such call.
        /// </summary>
        public ArrayList m_arylstIncludeSrcPath = new ArrayList();
        public ArrayList m_arylstExcludeSrcPath = new ArrayList();
        public string strContent = "";
        public FilesContent()
        {
        }
        /// <summary>
        /// Stores the references it is given, so later reads see whatever the user has since
        /// changed in those same controls.
        /// </summary>
        public void Init(ref FileCategoryBar fileCategoryBar, ref FolderList folderList, bool isNewProject)
        {
            this.fileCategoryBar = fileCategoryBar;
            this.folderList = folderList;
        }
        /// <summary>
        /// Puts a saved selection back into the controls: the bits go to the category bar and the
        /// paths to the folder list, and the next AddIncludeSrcPath copies those paths from there.
        /// </summary>
        public void SetValue(UInt64 categorysBits, string[] strInclude)
        {
            fileCategoryBar.SetUserChoiceCategorysBits(categorysBits);
            folderList.InsertFiles(strInclude);
        }

        public bool IsSelectSource()
        {
            AddIncludeSrcPath();

            bool result = true;
            // The selection counts as made when at least one category bit is set or at least one
            // folder is listed; only when both are empty is the message shown and false returned.
            if (fileCategoryBar.GetUserChoiceCategorysBits() == 0 && m_arylstIncludeSrcPath.Count == 0)
            {
                result = false;
            }

            if (!result)
                Utils.ShowOkMessage("strSelectSourceFolder");
            return result;
        }
        public string GetContent()
        {
            AddIncludeSrcPath();
            
            // Starts from the category text; each path gets a leading comma only once result has
            // text, so with no categories and paths "C:\a" and "D:\b" the result is "C:\a,D:\b",
            // and with category text "X" it is "X,C:\a,D:\b".
            string result = fileCategoryBar.GetUserChoiceCategorys();
            foreach (string strfile in m_arylstIncludeSrcPath)
            {
                // The null check matters because appending to a null string in C# yields just the
                // appended text, so a null category string makes the first path start the result
                // without a comma.
                if (result != null && result != "")
                {
                    result += ",";
                }
                result += strfile;
            }
            return result;
        }
        public void AddIncludeSrcPath()
        {
            // Cleared first so repeated calls do not add the same folders twice.
            m_arylstIncludeSrcPath.Clear();

            // Every item in the list box must be a string, since the foreach cast throws
            // InvalidCastException on any other item type.
            foreach (string strfile in folderList.lstFiles.Items)
            {
                m_arylstIncludeSrcPath.Add(strfile);
            }
        }
    }
}
namespace BOT
{
    /// <summary>
    /// All instances, the TheOnly singleton and each ActionProgress or IRAction alike, share the
    /// static callerWrapper, so disposing any one of them releases it for all, and direct wrapper
    /// calls then throw NullReferenceException until InitEngine creates a new one.
    /// </summary>
    public class Engine : IDisposable
    {
        bool isServerOK = false;
        bool isDisposed = false;
        public void Dispose()
        {
            // isDisposed is per instance, so a second Dispose on the same object does nothing.
            if (!isDisposed)
            {
                // Free unmanaged resources;
                if (callerWrapper != null)
                {
                    callerWrapper.Dispose();
                    callerWrapper = null;
                }
                isDisposed = true;
            }
        }
        
        ~Engine()
        {
        }
        
        public bool IsServerOK
        {
            // Each read asks the service for its state instead of trusting the cached field.
            // Outside test mode, a state other than running, or a missing wrapper, shows a message
            // and requests application shutdown, and false is still returned to the caller. In
            // test mode it only returns false. Any method that checks this property can therefore
            // end the application as a side effect.
            get {
                if (null != callerWrapper)
                {
                    int serverState = callerWrapper.GetServerState();
                    if ((int)SERVER_ST.SERVER_ST_RUNNING == serverState)
                    {
                        isServerOK = true;
                    }
                    else
                    {
                        isServerOK = false;
                    }
                    if (!isServerOK && !App.sTestMode)
                    {
                        Utils.ShowOkMessage("strBOTServiceNotRun", "Service");
                        System.Windows.Application.Current.Shutdown();
                        return isServerOK;
                    }
                }
                else
                {
                    isServerOK = false;
                    if (false == isServerOK && !App.sTestMode)
                    {
                        Utils.ShowOkMessage("strBOTError_MEMORY");
                        System.Windows.Application.Current.Shutdown();
                    }
                }

                return isServerOK;
            }
            // The setter only changes the cached field, which the next get overwrites.
            set {isServerOK = value; }
        }

        /// <summary>
        /// 单实例实现
        /// </summary>
        public static Engine TheOnly
        {
            get
            {
                return _theOneandOnly;
            }
        }

        /// <summary>
        /// Starts as the init-failure code and changes only when GetDRSFRIndexPath stores the
        /// engine's result.
        /// </summary>
        protected BOTError errorCode = BOTError.BOTError_InitEningeFail;
        static protected CallerWrapper callerWrapper = null;
        /// <summary>
        /// Created when the class is first used; with the constructor protected, only this field
        /// and subclasses can make instances.
        /// </summary>
        static private readonly Engine _theOneandOnly = new Engine();

        protected Engine()
		{
		}
		/// <summary>
		/// The wrapper is created only while none exists, so isNotify has effect only on the first
		/// successful call. Any exception from the constructor is swallowed and callerWrapper stays
		/// null, so the IsServerOK read that follows reports failure and, outside test mode, shuts
		/// the application down.
		/// </summary>
		public bool InitEngine(bool isNotify)
		{
            try
            {
                if (null == callerWrapper)
                {
                    callerWrapper = new CallerWrapper(isNotify);
                }
            }
            catch (System.Exception)
            {
				//means can not find beengine.dll
            }

            return IsServerOK;
		}

        /// <summary>
        /// When another client is connected, a message is shown and shutdown requested; the flag is
        /// still returned so the caller can stop its own work. Needs a created wrapper.
        /// </summary>
        public bool HasClientConnect()
        {
            bool isOtherClientConnected = callerWrapper.HasClientConnect();

            if (isOtherClientConnected)
            {
                Utils.ShowOkMessage("strErrNoNotifyEXE");
                System.Windows.Application.Current.Shutdown();
            }

            return isOtherClientConnected;
        }

		public void UnInitEngine()
		{
            Dispose();
		}

        /// <summary>
        /// Returns the project file's content as text, or "" without reading anything when the path
        /// is null.
        /// </summary>
        public string SetupBackupDescriptor(string projectFile)
        {
            string strContentInfo = "";
            if(projectFile != null)
            {
                 strContentInfo = FileOperate.GetFileStream(projectFile);
            }
            
            return strContentInfo;
        }

        public bool IsInternalDisk(char driveLetter)
        {
            // The drive letter goes to the wrapper as a one-character string, so 'E' becomes "E".
            return callerWrapper.IsInternalDisk(driveLetter.ToString());
        }

        public void OpenTray(short driveLetter)
        {
            callerWrapper.OpenTray(driveLetter);
        }

        public void CloseTray(short driveLetter)
        {
            callerWrapper.CloseTray(driveLetter);
        }

        /// <summary>
        /// 新建项目任务（备份，恢复，检验） 返回任务ID
        /// </summary>
        public bool CreateTask(string projectFile, ref uint nTaskID)
        {
            // When the check fails, the project file is never read and nTaskID keeps the value the
            // caller passed.
            if (!IsServerOK)
            {
                Utils.ShowOkMessage("strBOTServiceNotRun", "Service");
                return false;
            }

            bool rlt = false;
            string strContentInfo = SetupBackupDescriptor(projectFile);
            // The descriptor text becomes the task definition, and the wrapper writes the new
            // task's ID back into nTaskID.
            rlt = callerWrapper.CreateTask(strContentInfo, ref nTaskID);

            return rlt;
        }

        public int RunProject(TaskInfo taskInfo)
        {
            if (!IsServerOK)
            {
                Utils.ShowOkMessage("strBOTServiceNotRun", "Service");
                // The server-closed code is cast to int so callers get the same kind of value the
                // engine returns.
                return (int)BOTError.BOTERROR_SERVERCLOSED;
            }

            int nErrCode = 0;
            // Only a disaster-recovery task that is not a backup goes through ProjectRestore, with
            // prjDR passed by ref so the engine can change it; every other task, backup included,
            // is started with TASK_CTL_RUN. Either way the engine's error code is returned as is.
            if (taskInfo.isDR && !taskInfo.isBackup)
            {
                nErrCode = callerWrapper.ProjectRestore(taskInfo.projectId, ref taskInfo.prjDR);
            }
            else
            {
                nErrCode = callerWrapper.ControlProject(taskInfo.projectId, (UInt32)CTLACT.TASK_CTL_RUN);
            }

            return nErrCode;
        }

        public int ControlProject(UInt32 projectId, UInt32 action)
        {
            if (!IsServerOK)
            {
                Utils.ShowOkMessage("strBOTServiceNotRun", "Service");
                return (int)BOTError.BOTERROR_SERVERCLOSED;
            }

            // The action value reaches the engine unchanged, so callers must pass a CTLACT value
            // cast to UInt32.
            int nErrCode = callerWrapper.ControlProject(projectId, action);

            return nErrCode;
        }

        /// <summary>
        /// This and the two methods below go straight to the wrapper with no server check, so they
        /// need InitEngine to have created it.
        /// </summary>
        public string EncryptString( string strSource)
        {
            return callerWrapper.EncryptString(strSource);
        }

        public string EncryptStringByKey( string strSource)
        {
            return callerWrapper.EncryptStringByKey(strSource);
        }

        public string DecryptStringByKey(string strEncrypted)
        {
            return callerWrapper.DecryptStringByKey(strEncrypted);
        }

        public Hashtable GetMedia(BootMediaType_Interop mediaType)
        {
            Hashtable htMedia = new Hashtable();
            BootMediaArray_Interop bootMediaArray = new BootMediaArray_Interop();
            // A nonzero scan result makes the method return null, which callers must tell apart
            // from an empty table.
            int resonseResult = callerWrapper.ScanOpticalMedia(ref bootMediaArray);
            if (resonseResult != 0)
            {
                return null;
            }
            // A scan that succeeds but returns no array gives an empty table.
            if (bootMediaArray.bootMediaArray == null)
            {
                return htMedia;
            }
            for (int i = 0; i < bootMediaArray.bootMediaArray.Length; i++)
            {
                if (bootMediaArray.bootMediaArray[i].mediaType == mediaType)
                {
                    // Maps volume to description for matching entries only; Hashtable.Add throws
                    // ArgumentException if two matching entries share the same volume.
                    htMedia.Add(bootMediaArray.bootMediaArray[i].mediaVolume, bootMediaArray.bootMediaArray[i].mediaDesc);
                }
            }
            return htMedia;
        }

        public BOTError GetDRSFRIndexPath(ref DR_SFR_Index_Info_Interop sfr_index_cs)
        {
            // The engine's result is kept in errorCode as well as returned.
            errorCode = (BOTError)callerWrapper.GetDRSFRIndexPath(ref sfr_index_cs);
            return errorCode;
        }

        public string GetUserDefaultTimeFormat()
        {
            return callerWrapper.GetUserDefaultTimeFormat();
        }
    }
}
namespace BOT
{
    /// <summary>
    /// Runs one engine task and feeds its state to an ActionWindow. Start clears the flags, calls
    /// the virtual InitProgress and starts the timer, whose ticks go to the window. Engine
    /// callbacks, which can arrive off the UI thread, set IsFinish, IsFailed, isCancel and
    /// errorInfo, and GetProgressInfo returns the stored error code once IsFinish is set.
    /// </summary>
    public class ActionProgress : Engine
    {
        protected BOTEngineWrapper.ActionType actionType;
        public bool isCancel = false;
        public bool isRunning = false;
        public bool isCancelOvertime = false;
        public bool IsOpticalOfDest = false;
        public bool timerClockStoped = false;

        public DispatcherTimer timerClock;
        public bool isUIFinish = false;

        public int ProgressPercent;
        ActionWindow actionWnd;

        protected TaskInfo taskInfo;

        /// <summary>
        /// Filled by NotifyFunctionDiscSpan and read by ShowDiscSpan; the user's answer goes back
        /// to the engine through its isCancel field.
        /// </summary>
        public DiscSpan discSpan;
        public bool IsFinish = false;
        public bool IsFailed { get; set; }

        public ProjectInfo projectInfo = new ProjectInfo();
        public ErrorInfo errorInfo;
        
        protected ErrorArray errorArray;
        protected Window wndParent;

        protected ProgressInfo progressInfo = new ProgressInfo();
        protected System.DateTime tStart;
        protected System.TimeSpan tsTotal = new TimeSpan();
        protected int nTaskType;
        protected UInt32 nTaskID;
        /// <summary>
        /// Kept in fields because native code holds only the function pointers made from them, and
        /// a delegate must stay referenced for as long as its pointer may be called.
        /// </summary>
        protected BOTEngineWrapper.NotifyFunctionTaskEndDelegate mNotifyDelegate;
        protected BOTEngineWrapper.NotifyFunctionTaskExceptionDelegate mOnErrorDelegate;
        protected BOTEngineWrapper.NotifyFunctionDiscSpanDelegate mNotifyDiscSpanDelegate;
        // The context handed to the engine with the callbacks; it is freed when the task ends.
        private IntPtr mCallbackContext = IntPtr.Zero;
        /// <summary>
        /// Set once a positive per-disc time has been shown, so GetCurDiscTimeRemaining knows when
        /// a zero time means recording is in progress rather than not yet known.
        /// </summary>
        private bool isCurDiscTimeStarted = false;
        private bool? errorWindowResult;
        private bool isDiscSpanShowing = false;

        public ActionProgress()
        {
            // Callers of this constructor get no parent window, so dialogs are shown with a null
            // owner.
            errorArray = ErrorArray.TheOnly;
        }

        public ActionProgress(Window wndParent, BOTEngineWrapper.ActionType actionType)
        {
            this.wndParent = wndParent;
            this.actionType = actionType;
            errorArray = ErrorArray.TheOnly;
        }

        public delegate void OnErrorDelegate();
        #region TimerClock

        public void Start(ActionWindow actionWnd)
        {
            this.actionWnd = actionWnd;
            // Clear runs first so flags left by an earlier run, such as IsFinish, cannot end the
            // new run at its first tick.
            Clear();
            InitializeTimerClock();
        }

        // timerClock implementation
        void InitializeTimerClock()
        {
            // InitProgress runs before the timer starts, so an override such as IRAction's starts
            // the task before the first tick.
            InitProgress(actionWnd.taskInfo);
            // The timer and its Tick handler are set up only once, so calling Start again does not
            // add a second handler and double the tick rate.
            if (timerClock == null)
            {
                timerClock = new DispatcherTimer();
                timerClock.Interval = new TimeSpan(0, 0, 1);
                timerClock.Tick += new EventHandler(TimerClock_Tick);
            }
            isRunning = true;
            timerClock.Start();
            //防止计算机进入睡眠状态且关闭监视器显示，但仍允许使用屏幕和键盘
            Win32.SetThreadExecutionState(
                Win32.EXECUTION_STATE.ES_DISPLAY_REQUIRED |
                Win32.EXECUTION_STATE.ES_CONTINUOUS
                );
        }
        
        void TimerClock_Tick(object sender, EventArgs e)
        {
            // Once the window marks itself finished, the timer stops and normal sleep is allowed
            // again, but this last tick still reaches the window below.
            if (isUIFinish)
            {
                timerClock.Stop();
                timerClockStoped = true;
                //设置状态为能睡眠。
                Win32.SetThreadExecutionState(
                    Win32.EXECUTION_STATE.ES_CONTINUOUS
                    );
            }
            actionWnd.TimerClock_Tick();
        }

        #endregion

        /// <summary>
        /// Resets only the run flags, percent and rate text; tStart, errorInfo and the
        /// remaining-time spans keep their values until the next run sets them.
        /// </summary>
        public void Clear()
        {
            progressInfo.KnowTimeRemaining = false;

            IsFinish = false;
            IsFailed = false;
            isCancel = false;

            isUIFinish = false;
            timerClockStoped = false;
            isRunning = false;

            progressInfo.info.progressPercent = 0;
            progressInfo.strCurRate = "";
        }

        #region Get FileProgress & TimeRemaining & speed
        private void SetTaskType(int nTaskType)
        {
            this.nTaskType = nTaskType;
        }

        public string GetTimeRemaining()
        {
            // When no estimate exists yet, the text depends on the engine's phase: scanning the
            // source, initialising, or any other phase, which gets a generic estimating text.
            string strTimeRemaining;
            if (progressInfo.KnowTimeRemaining)
            {
                string textTimeFormat = Application.Current.TryFindResource("strTextTimeFormat") as string;
                return String.Format(textTimeFormat, progressInfo.tmRemaining.Hours, progressInfo.tmRemaining.Minutes, progressInfo.tmRemaining.Seconds);
            }
            else
            {
                //DiscoverFilesToBackup Estimating
                if ((UInt32)ProgressType.PT_SCANNING_SOURCE == progressInfo.info.progressType)
                {
                    strTimeRemaining = Application.Current.TryFindResource("strDiscoverFilesToBackup") as string;
                }
                else if ((UInt32)ProgressType.PT_INIT == progressInfo.info.progressType)
                {
                    strTimeRemaining = Application.Current.TryFindResource("strNotifySysToPrepBackup") as string;
                }
                else
                {
                    strTimeRemaining = Application.Current.TryFindResource("strEstimating") as string;
                }
            }
            return strTimeRemaining;
        }

        /// <summary>
        /// A positive per-disc time is shown through two templates, first the time, then that time
        /// placed inside a sentence. At zero, the recording text appears only if a positive time
        /// was seen earlier and no disc-change dialog is open.
        /// </summary>
        public string GetCurDiscTimeRemaining()
        {
            string strCurDiscTimeRemaining = "";
            if (progressInfo.info.curDiscTimeRemaining > 0)
            {
                isCurDiscTimeStarted = true;
                string textTimeFormat = Application.Current.TryFindResource("strTextTimeFormat") as string;
                textTimeFormat = String.Format(textTimeFormat, progressInfo.tmCurDiscRemaining.Hours, progressInfo.tmCurDiscRemaining.Minutes, progressInfo.tmCurDiscRemaining.Seconds);

                string strCurDisTimeRemaining = Application.Current.TryFindResource("strCurDiscTimeRemaining") as string;
                strCurDiscTimeRemaining = String.Format(strCurDisTimeRemaining, textTimeFormat);
            }
            else if (isCurDiscTimeStarted && !isDiscSpanShowing)
            {
                strCurDiscTimeRemaining = Application.Current.TryFindResource("strMHS_RECORDING_DISC") as string;
            }
            if (isDiscSpanShowing)
            {
                //因为换盘时间计时不翻页，所以当提示换盘时就把计时标志置为false，防止多次提示finalizing
                isCurDiscTimeStarted = false;
            }
            return strCurDiscTimeRemaining;
        }

        public TimeSpan GetTimeSpent()
        {
            // tStart is set in InitProgress, so the span runs from the start of the task setup.
            return DateTime.Now - this.tStart;
        }

        private TimeSpan GetTimeSpentFromMillisecs(UInt64 millisecs)
        {
            // The value is capped so that, with the 999 ms added below, it stays below one day.
            // TimeSpan.Hours only goes up to 23, and the formatted text shows hours, minutes and
            // seconds, so longer spans would wrap around instead of showing more hours.
            UInt64 maxMillisecs = 24 * 3600 * 1000 - 1000;

            if (millisecs > maxMillisecs)
            {
                millisecs = maxMillisecs;
            }

            // Adding 999 ms rounds partial seconds up for display: 1500 ms becomes 2499 ms and
            // shows 2 s, 1000 ms shows 1 s, and 0 ms shows 0 s; at the cap, 86,399,000 ms plus 999
            // shows 23:59:59.
            TimeSpan tsFromMillisecs = TimeSpan.FromMilliseconds(millisecs + 999);

            return tsFromMillisecs;
        }
        #endregion

        #region Action Core implementation
        /// <summary>
        /// The base version does not start the task: it stores the task info, makes sure the engine
        /// exists, which reads IsServerOK and can shut the application down, and stamps tStart.
        /// </summary>
        public virtual void InitProgress(TaskInfo taskInfoPrm)
        {
            taskInfo = taskInfoPrm;
            errorArray = ErrorArray.TheOnly;

            InitEngine(true); //init Engine

            tStart = DateTime.Now;
        }

        protected void SetupProject(TaskInfo taskInfo)
        {
            // A project ID of 0 means nothing to run, so no callbacks are registered and errorInfo
            // is left unchanged.
            if (taskInfo.projectId == 0)
            {
                return;
            }
            // Callbacks are registered before the task runs so that a task ending very quickly
            // still reaches NotifyFunctionTaskEnd.
            SetUpEngineCallBack();
            errorInfo.nErrNum = RunProject(taskInfo);//run project
            errorInfo.strkey = errorArray.GetResourceKey((BOTError)errorInfo.nErrNum);
            // A failed start marks the run finished only while the server is up; when the server
            // is down the IsServerOK read has already shown its own message instead.
            if (IsServerOK && !(errorInfo.nErrNum == (int)BOTError.BOTErrors_SUCCEED))
            {
                IsFailed = true;
                IsFinish = true;
            }
        }
        public void ClearEngine()
        {
            // Registers null pointers for the error and task-end callbacks, so the engine stops
            // calling those handlers.
            Engine.callerWrapper.SetNotifyFunction((UInt32)BOTCallbackFuncType.CBT_ON_ERROR, IntPtr.Zero, IntPtr.Zero);
            Engine.callerWrapper.SetNotifyFunction((UInt32)BOTCallbackFuncType.CBT_TASK_END, IntPtr.Zero, IntPtr.Zero);
        }
        /// <summary>
        /// Each delegate is created once per instance and reused, and all three registrations share
        /// one context pointer; IRAction overrides this to register its own handlers.
        /// </summary>
        public virtual void SetUpEngineCallBack()
        {
            //set NotifyFunctionTaskEnd
            if (mNotifyDelegate == null)
            {
                mNotifyDelegate = new BOTEngineWrapper.NotifyFunctionTaskEndDelegate(NotifyFunctionTaskEnd);
            }
            IntPtr ptr = Marshal.GetFunctionPointerForDelegate(mNotifyDelegate);
            string context = "test";
            // The handlers read this context back as a string and discard it, so its text has no
            // effect on behaviour.
            IntPtr contextptr = KeepCallbackContext(context);
            Engine.callerWrapper.SetNotifyFunction((UInt32)BOTCallbackFuncType.CBT_TASK_END, ptr, contextptr);

            //set NotifyFunctionErrorInfo
            if (mOnErrorDelegate == null)
            {
                mOnErrorDelegate = new BOTEngineWrapper.NotifyFunctionTaskExceptionDelegate(OnError);
            }
            ptr = Marshal.GetFunctionPointerForDelegate(mOnErrorDelegate);
            Engine.callerWrapper.SetNotifyFunction((UInt32)BOTCallbackFuncType.CBT_ON_ERROR, ptr, contextptr);

            //set NotifyFunctionDiscSpan
            if (mNotifyDiscSpanDelegate == null)
            {
                mNotifyDiscSpanDelegate = new BOTEngineWrapper.NotifyFunctionDiscSpanDelegate(NotifyFunctionDiscSpan);
            }
            ptr = Marshal.GetFunctionPointerForDelegate(mNotifyDiscSpanDelegate);
            Engine.callerWrapper.SetNotifyFunction((UInt32)BOTCallbackFuncType.CBT_DISC_SPAN, ptr, contextptr);
        }

        /// <summary>
        /// The engine hands the context back to every callback, so it is allocated once and kept
        /// until the task-end callback frees it.
        /// </summary>
        protected IntPtr KeepCallbackContext(string context)
        {
            if (mCallbackContext == IntPtr.Zero)
            {
                mCallbackContext = Marshal.StringToHGlobalUni(context);
            }
            return mCallbackContext;
        }

        protected void FreeCallbackContext()
        {
            // Reset to zero after freeing so the next KeepCallbackContext call allocates a fresh
            // block instead of handing out freed memory.
            Marshal.FreeHGlobal(mCallbackContext);
            mCallbackContext = IntPtr.Zero;
        }

        public bool CancelEngine()
        {
            // In test mode no engine call is made; the run is simply marked finished.
            if (App.sTestMode)
            {
                IsFinish = true;
                return true;
            }

            TaskCtlCmdData_Interop data = new TaskCtlCmdData_Interop();
            data.taskCtl = (UInt32)BOTEngineWrapper.TASK_CTL_TYPE.TASK_CTL_CANCEL;
            // Sends a cancel request for nTaskID, and the return value only says whether the
            // wrapper accepted it; the run ends when the engine reports task end.
            bool rlt = Engine.callerWrapper.TaskControl(nTaskID, ref data);
            data.generalResult.ToString();
            return rlt;
        }
        #endregion

        #region T-on-code for test
        /// <summary>
        /// Each call moves one file and 1024 bytes and adds 10 percent, so starting from 0 the
        /// tenth call reaches 100, clamps it and sets IsFinish.
        /// </summary>
        private void UpdateProgressOnTestMode()
        {
            progressInfo.info.fileCopyed += 1;
            progressInfo.info.fileRemaining -= 1;
            progressInfo.info.bytesCopyed += 1024;
            progressInfo.info.bytesRemaining -= 1024;

            progressInfo.strCurRate = "4";
            progressInfo.info.progressPercent += 10;

            progressInfo.info.copyFrom = "copyFrom";
            progressInfo.info.copyTo = "copyTo";

            progressInfo.info.copyingFileName = "";
            progressInfo.info.copyedFileName = "";

            if (progressInfo.info.progressPercent >= 100)
            {
                progressInfo.info.progressPercent = 100;
                IsFinish = true;
            }
        }

        public void ShowErrorOnTestMode()
        {
            try
            {
                // Shows one dialog per error key in turn; a key that cannot be cast to BOTError
                // throws, and the catch ends the loop at that key.
                foreach (DictionaryEntry entry in errorArray.ht)
                {
                    if (entry.Key != null)
                    {
                        ShowErrorMessage((BOTError)entry.Key);
                    }
                }
            }
            catch
            {
                //if fail wont not matter
            }
        }
        #endregion

        private void CalculateTimeRemaining()
        {
            // The estimate needs some progress, copied bytes above zero (the divisor) and
            // timeSpent above 5; until then KnowTimeRemaining stays as Clear set it.
            if (progressInfo.info.progressPercent > 0 && progressInfo.info.bytesCopyed > 0 && progressInfo.info.timeSpent > 5 )
            {
                // Remaining time scales elapsed time by remaining over copied bytes, kept in
                // tenths and then rounded up: remaining 3,000, copied 1,000 and timeSpent 2,000
                // give 60,000, then (60,000 + 9) / 10 = 6,000, which displays as 6 s.
                UInt64 tenthsOfMillisecs = (progressInfo.info.bytesRemaining * progressInfo.info.timeSpent * 10) / progressInfo.info.bytesCopyed;
                UInt64 roundedMilliSeconds = (tenthsOfMillisecs + 10 - 1) / 10;
                // If under one second but there is data remaining (less than one second of data left) round it up to
                // a second
                if(roundedMilliSeconds < 1000)
                {
                    if( progressInfo.info.bytesRemaining > 0 ||
                        progressInfo.info.fileRemaining  > 0)
                    {
                        // Example: remaining 1, copied 10,000, timeSpent 6 gives 0 and rounds to
                        // 0, but bytes remain, so the shown time becomes 1 s instead of 0.
                        roundedMilliSeconds = 1000; 
                    }
                }
                progressInfo.tmRemaining = GetTimeSpentFromMillisecs(roundedMilliSeconds);
                progressInfo.KnowTimeRemaining = true;
            }

            // curDiscTimeRemaining is in seconds, hence the factor of 1000: a value of 90 becomes
            // 90,000 ms and displays as 0:01:30.
            progressInfo.tmCurDiscRemaining = GetTimeSpentFromMillisecs(progressInfo.info.curDiscTimeRemaining * 1000); //current disc time
            //整体剩余时间不可能比当前盘剩余时间短，在计算时，防止这种情况出现
            if (progressInfo.tmRemaining.Ticks != 0)
            {
                // The cap applies only once tmRemaining is nonzero.
                if (progressInfo.tmCurDiscRemaining.Ticks > progressInfo.tmRemaining.Ticks)
                {
                    progressInfo.tmCurDiscRemaining = TimeSpan.FromTicks(progressInfo.tmRemaining.Ticks);
                }
            }
        }
        
        #region Project Execute implementation

        /// <summary>
        /// <para>
        /// 获得当前任务进度信息 与TaskID相关联，通过Project operates
        /// </para>
        /// </summary>
        /// <param name="tmpProgressInfo">获得的任务信息</param>
        /// <returns>错误码</returns>
        public virtual int GetProgressInfo(ref ProgressInfo tmpProgressInfo)
        {
            int nErrCode = (int)BOTError.BOTErrors_SUCCEED;
            // After the run is finished, the stored code is returned and tmpProgressInfo is left
            // untouched, so the caller keeps its last copy.
            if(IsFinish)
            {//task is finished
                return errorInfo.nErrNum;// must, or "strVersionError_SameMachine" will not be showed due to covered by strBOTErrors_SUCCEED
            }
            // Elapsed time is updated on every poll, before the engine is asked.
            progressInfo.dtTimeSpent = GetTimeSpent();

            if (App.sTestMode)
            {
                UpdateProgressOnTestMode();
                nErrCode = (int)BOTError.BOTErrors_SUCCEED;
            }
            else
            {
                nErrCode = callerWrapper.GetTaskProgInfo(nTaskID, ref progressInfo.info);

                // A removed task ends the run without setting IsFailed or errorInfo, and the
                // caller's progress is not updated.
                if ((int)BOTError.BOTERROR_TASK_REMOVED == nErrCode)
                {
                    IsFinish = true;
                    return nErrCode;
                }

                if(nErrCode == (int)BOTError.BOTErrors_SUCCEED)
                {
                    // A rate below 1000 is shown in KB with one decimal, anything higher divided
                    // by 1000 in MB: 512.34 gives "512.3 KB" and 2500 gives "2.5 MB"; a rate of
                    // zero or less keeps the previous text.
                    if (progressInfo.info.currentRate > 0)
                    {
                        if (1000.0 > progressInfo.info.currentRate)
                        {
                            progressInfo.strCurRate = progressInfo.info.currentRate.ToString("F1") + " " + Application.Current.Resources["strKB"] ;
                        }
                        else
                        {
                            progressInfo.strCurRate = (progressInfo.info.currentRate / 1000).ToString("F1") + " " + Application.Current.Resources["strMB"];
                        }
                    }
                    if (progressInfo.info.progressPercent > 100)
                    {
                        progressInfo.info.progressPercent = 100;
                    }
                    CalculateTimeRemaining();
                }
                else if (nErrCode == (int)BOTError.BOTERROR_SERVERCLOSED)
                {
                    // The run ends as failed only if a fresh IsServerOK read confirms the server
                    // is down; either way the error is recorded and the caller's progress is not
                    // updated.
                    if (!IsServerOK)
                    {
                        IsFailed = true;
                        IsFinish = true;
                    }
                    errorInfo.nErrNum = nErrCode;
                    errorInfo.strkey = errorArray.GetResourceKey((BOTError)errorInfo.nErrNum);
                    return nErrCode;
                }
            }

            // Reached on success and on any other engine error, so the caller gets the latest data
            // together with that code.
            tmpProgressInfo = progressInfo;

            return nErrCode;
        }
        #endregion

        #region Task call back implementation
        /// <summary>
        /// Called by the engine when the task ends. A user cancel counts as cancelled but not
        /// failed, while too little tape counts as both. IsFinish is set last so that a poller
        /// seeing it already finds errorInfo filled; on success errorInfo keeps whatever
        /// SetupProject stored.
        /// </summary>
        private void NotifyFunctionTaskEnd(IntPtr callbackContext, ref TaskEnd_Interop notifyData)
        {
            Marshal.PtrToStringUni(callbackContext);
            //no succeed
            if (notifyData.taskErr != (int)BOTError.BOTErrors_SUCCEED)
            {
                IsFailed = true;
                if ((int)BOTError.BOTERROR_USERCANCEL == notifyData.taskErr) //-1000030
                {
                    isCancel = true;
                    IsFailed = false;
                }
                if ((int)BOTError.BOTERROR_TAPE_NOT_ENOUGH == notifyData.taskErr)
                {
                    isCancel = true;
                }
                errorInfo.nErrNum = notifyData.taskErr;
                errorInfo.strkey = errorArray.GetResourceKey((BOTError)errorInfo.nErrNum);
            }

            FreeCallbackContext();
            IsFinish = true;
        }
        /// <summary>
        /// Called by the engine on a task exception; it waits until the user answers, and the
        /// answer goes back through the ref field, which the engine reads when the callback
        /// returns.
        /// </summary>
        private void OnError(IntPtr callbackContext, ref TaskException_Interop notifyData)
        {
            Marshal.PtrToStringUni(callbackContext);
            errorInfo.nErrNum = notifyData.exceptionErr;
            // A value is set first so that something has been placed in notifyCallbackResult
            // before the dialog runs. The user's answer from ShowErrorMessage then overwrites it.
            notifyData.notifyCallbackResult = (int)ReturnType.RT_Cancel;
            ReturnType result = ShowErrorMessage((BOTError)errorInfo.nErrNum);
            notifyData.notifyCallbackResult = (int)result;
        }
        private void SetErrorWindowYesNo(BOTError error)
        {
            // Both flags start false, and only BOTError_DiscIsNotBlank and BOTError_AlreadyExist
            // switch the dialog to a Yes/No layout.
            this.errorInfo.isYesNO = false;
            this.errorInfo.isNeedHelp = false;
            
            switch (error)
            {
                case (BOTError.BOTError_DiscIsNotBlank):
                    {
                        errorInfo.isYesNO = true;
                        break;
                    }
                case (BOTError.BOTError_AlreadyExist):
                    {
                        errorInfo.isYesNO = true;
                        break;
                    }
                default:
                    {
                        errorInfo.isYesNO = false; 
                        errorInfo.isNeedHelp = false;
                        break;
                    }
            }
        }
        private void NotifyFunctionDiscSpan(IntPtr callbackContext, ref DiscSpan_Interop notifyData)
        {
            // Continue is written first so the field has a value before the dialog; the user's
            // answer overwrites it at the end.
            notifyData.isCancel = (int)USER_CHOICE_DISC_SPACE.USER_CHOICE_DS_CONTINUE;
            discSpan.totalDisc = notifyData.totalDisc;
            discSpan.needDisc = notifyData.needDisc;
            discSpan.drvLetter = notifyData.drvLetter;
            discSpan.needBlank = notifyData.needBlank;   
            discSpan.isCancel = false;
            discSpan.backupSetTime = notifyData.backupSetTime;
            discSpan.nextPartSize = notifyData.remainingPartSize;

            // Dispatcher.CurrentDispatcher belongs to the calling thread, so comparing threads
            // tells whether this callback runs on the UI thread; if not, Invoke runs the dialog
            // there and blocks until it closes, so discSpan.isCancel is set before it is read
            // below.
            if (Dispatcher.CurrentDispatcher.Thread != Application.Current.Dispatcher.Thread)
            {
                OnErrorDelegate deleMethod = new OnErrorDelegate(ShowDiscSpan);
                Application.Current.Dispatcher.Invoke(deleMethod, new Object[] { });
            }
            else
            {
                ShowDiscSpan();
            }

            notifyData.isCancel = discSpan.isCancel ? (int)USER_CHOICE_DISC_SPACE.USER_CHOICE_DS_CANCEL : (int)USER_CHOICE_DISC_SPACE.USER_CHOICE_DS_CONTINUE;
        }

        private string ExtraStringForBackup()
        {
            // Only backups add text, and only when nextPartSize is above zero; any other case
            // returns "".
            if (actionType != ActionType.ACTION_BACKUP)
            {
                return "";
            }
            string extraString = "";
            if (discSpan.nextPartSize > 0)
            {//处理body的空间大小
                string strnextPartitionSize = Application.Current.TryFindResource("strNextPartitionSize") as string;
                extraString = String.Format(strnextPartitionSize, Utils.FormatByteCount(discSpan.nextPartSize));
            }
            return extraString;
        }

        protected void ShowDiscSpan()
        {
            ShowParentWindow();

            // The engine's drive value becomes a character, so 69 becomes 'E'.
            char driveLetter = (char)discSpan.drvLetter;
            string strError = "";

            // A request for blank media overrides the disc-number cases below.
            if (discSpan.needBlank != 0)
            {
                strError = Application.Current.TryFindResource("strBOTText_NeedMediaSupported") as string;
            }
            else
            {
                switch (discSpan.needDisc)
                {
                    case (int)DS_SPAN_STAT_INFO.DS_INVALID_SPAN_NUM:
                        {
                            string strtmp = Application.Current.TryFindResource("strInsertLastDisc") as string;
                            strError = String.Format(strtmp, driveLetter.ToString());
                            break;
                        }
                    case (int)DS_SPAN_STAT_INFO.DS_INVALID_SPAN_NUM_PRE_INC:
                        {
                            string strtmp = Application.Current.TryFindResource("strInsertLastDiscPreIncrementalBackup") as string;
                            strError = String.Format(strtmp, driveLetter.ToString());
                            break;
                        }
                    case (int)DS_SPAN_STAT_INFO.DS_VALID_SPAN_FOR_SET:
                        {
                            string strBakSetTime = Utils.GetLocalTimeStamp((long)discSpan.backupSetTime);
                            string strtmp = Application.Current.TryFindResource("strInsertLastDiscOfSet") as string;
                            strError = String.Format(strtmp, strBakSetTime, driveLetter.ToString());
                            break;
                        }
                    // Any needDisc that is not one of the special values is taken as the number of
                    // the disc to insert.
                    default:
                        {
                            string strBakSetTime = Utils.GetLocalTimeStamp((long)discSpan.backupSetTime);
                            string strtmp = Application.Current.TryFindResource("strInsertDiscNum") as string;
                            strError = String.Format(strtmp, discSpan.needDisc.ToString(), strBakSetTime, driveLetter.ToString());
                            break;
                        }
                }
            }

            //处理body的空间大小
            string extraString = ExtraStringForBackup();
            if (extraString.Length > 0)
            {
                strError += Environment.NewLine;
                strError += extraString;
            }

            // The flag is true only while the dialog is open, which GetCurDiscTimeRemaining reads
            // to clear its started flag.
            isDiscSpanShowing = true;
            bool? result = CommonDialog.ShowOKCancelDlg( "", strError, true, wndParent);
            // Only an explicit OK continues; Cancel or closing the dialog, which gives false or
            // null, cancels the span.
            if (result == true )
            {
                discSpan.isCancel = false;
            }
            else 
            {
                discSpan.isCancel = true;
            }
            isDiscSpanShowing = false;
        }

        /// <summary>
        /// Flags and resource key are set before the window is shown. The window runs on the UI
        /// thread, through a blocking Invoke when called from another thread, so errorWindowResult
        /// holds this dialog's answer when read below.
        /// </summary>
        public ReturnType ShowErrorMessage(BOTError error)
        {
            SetErrorWindowYesNo(error);
            ReturnType result = ReturnType.RT_Cancel;

            this.errorInfo.strkey = errorArray.GetResourceKey(error);

            if (Dispatcher.CurrentDispatcher.Thread != Application.Current.Dispatcher.Thread)
            {
                OnErrorDelegate deleMethod = new OnErrorDelegate(ShowErrorWindow);
                Application.Current.Dispatcher.Invoke(deleMethod, new Object[] { });
            }
            else
            {
                ShowErrorWindow();
            }

            // A Yes in a Yes/No error dialog goes back as Yes; any other answer stays Cancel.
            if (errorInfo.isYesNO && errorWindowResult == true)
            {
                result = ReturnType.RT_Yes;
            }
            return result;
        }

        void ShowErrorWindow()//for Dispatcher worker thread invokes func
        {
            ShowParentWindow();
            bool? result = ErrorWindow.ErrorBox(errorInfo.strkey, errorInfo.nErrNum, errorInfo.isYesNO, wndParent);
            // Stored in a field because ShowErrorMessage reads the answer after an Invoke, which
            // cannot return it directly.
            errorWindowResult = result;
            if (errorInfo.isNeedHelp)
            {
                // Help opens only when the error needs help and the user answered true.
                if (result == true)
                {
                    App.config.OpenHelp("");
                }
            }
        }

        protected void ShowParentWindow()
        {
            // Only a NotifyWindow that is hidden is shown again; other window types are left as
            // they are.
            NotifyWindow notifyWnd = this.actionWnd as NotifyWindow;
            if (notifyWnd != null)
            {
                if (notifyWnd.Visibility == Visibility.Hidden)
                {
                    notifyWnd.ShowWindow(true);
                }
            }
        }

#endregion

    }
}

namespace BOT
{
    /// <summary>
    /// Runs a restore-point task. It registers only task-end and error callbacks, so the engine
    /// gets no disc-span handler from it, and its task-end handler does not fill errorInfo.
    /// </summary>
    public class IRAction : ActionProgress
    {
        MyOneBackup oneBackup;
        public string  DescriptionofSnapshot { get; set; }

        /// <summary>
        /// The base parameterless constructor runs first and sets errorArray; actionType keeps its
        /// default value.
        /// </summary>
        public IRAction(Window wndParent)
        {
            this.wndParent = wndParent;
        }

        /// <summary>
        /// Loads the current restore-point project from the engine, replaces its description and
        /// saves it back; the description is null if DescriptionofSnapshot was never set.
        /// </summary>
        public void SaveDescription()
        {
            oneBackup = new MyOneBackup(ProjectType_Interop.PT_RESTORE_POINT);
            oneBackup.QueryProjectFromEngine();

            oneBackup.projectInfo.prjDesc.description = DescriptionofSnapshot;
            oneBackup.SaveProject();
        }

        public override void InitProgress(TaskInfo taskInfo)
        {
            base.InitProgress(taskInfo);
            // The base call has already created the wrapper, so this only re-reads the server
            // state; the project starts only if that read succeeds and the task is a project.
            if (InitEngine(true))
            {
                if (taskInfo.isProject)
                {
                    SetupProject(taskInfo);
                }
            }
        }

        private void NotifyFunctionTaskEnd(IntPtr callbackContext, ref TaskEnd_Interop notifyData)
        {
            Marshal.PtrToStringUni(callbackContext);
            //no succeed
            if (notifyData.taskErr != (int)BOTError.BOTErrors_SUCCEED)
            {
                IsFailed = true;
                if ((int)BOTError.BOTERROR_USERCANCEL == notifyData.taskErr) //-1000030
                {
                    isCancel = true;
                    IsFailed = false;
                }
            }

            FreeCallbackContext();
            IsFinish = true;
        }
        private void OnError(IntPtr callbackContext, ref TaskException_Interop notifyData)
        {
            Marshal.PtrToStringUni(callbackContext);
            errorInfo.nErrNum = notifyData.exceptionErr;
            notifyData.notifyCallbackResult = (int)ReturnType.RT_Cancel;
            ReturnType result = ShowErrorMessage((BOTError)errorInfo.nErrNum);
            notifyData.notifyCallbackResult = (int)result;
        }

        /// <summary>
        /// These registrations use this class's private handlers, because the delegate fields are
        /// still null when this first runs for an IRAction.
        /// </summary>
        public override void SetUpEngineCallBack()
        {
            //set NotifyFunctionTaskEnd
            if (mNotifyDelegate == null)
            {
                mNotifyDelegate = new BOTEngineWrapper.NotifyFunctionTaskEndDelegate(NotifyFunctionTaskEnd);
            }
            IntPtr ptr = Marshal.GetFunctionPointerForDelegate(mNotifyDelegate);
            string context = "test";
            IntPtr contextptr = KeepCallbackContext(context);
            Engine.callerWrapper.SetNotifyFunction((UInt32)BOTCallbackFuncType.CBT_TASK_END, ptr, contextptr);

            //set NotifyFunctionErrorInfo
            if (mOnErrorDelegate == null)
            {
                mOnErrorDelegate = new BOTEngineWrapper.NotifyFunctionTaskExceptionDelegate(OnError);
            }
            ptr = Marshal.GetFunctionPointerForDelegate(mOnErrorDelegate);
            Engine.callerWrapper.SetNotifyFunction((UInt32)BOTCallbackFuncType.CBT_ON_ERROR, ptr, contextptr);
        }

        public static void CreateIRRestorepoint(string descriptionofSnapshot)
        {
            // The flag is set before the modal dialog and cleared after it, whatever the dialog
            // returns.
            RunTasksManager.isTaskRunning = true;

            CreatePointProgress irProgressWnd = new CreatePointProgress(descriptionofSnapshot);
            irProgressWnd.Owner = Application.Current.MainWindow as MainWindow;
            bool? result = irProgressWnd.ShowDialog();
            // Only a true result counts as success; false or a dialog closed with null shows the
            // failure message.
            if (result == true)
            {
                Utils.ShowOkMessage("strIRStateComplete", false);
            }
            else
            {
                Utils.ShowOkMessage("strIRCreatepointFailed");
            }

            RunTasksManager.isTaskRunning = false;
        }
    }
}
namespace BOT
{
    public partial class PgReDisc : StepPage
    {
        /// <summary>
        /// Only loads the page's markup-defined content; it has no other logic.
        /// </summary>
        public PgReDisc()
        {
            InitializeComponent();
        }
    }
}
