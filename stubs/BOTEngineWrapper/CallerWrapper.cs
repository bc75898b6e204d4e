// Stands in for the native backup engine service that the UI reached through CallerWrapper.
// Projects and their history are kept in <application data>\BackOnTrack\Projects.xml, read once per
// process and written on every change; a scheduled project also gets a Windows scheduled task. A
// backup copies the files the project chose into
// <destination>\RBackupSets\<project folder>\Backup Set <time>\<computer>\...; file, disk and
// partition restores copy them back from there. One task (id 0) runs at a time on a worker thread
// and ends with one task-end callback. Disks are not imaged, discs are not burned and the computer
// is not shut down: those calls are only recorded or answered from what the machine reports.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;
using BOT;
using CommonWrapper;
using ZentaVex.Mediascape.Recover.BackOnTrack;

namespace BOTEngineWrapper
{
    public class CallerWrapper : IDisposable
    {
        public class Run
        {
            public ProjectHistory_Interop entry;
            public ProjectDesc_Interop desc;
            public DateTime started;
        }

        // A project with its runs, as the project file keeps it (public for XmlSerializer, as Run).
        public class Saved
        {
            public uint id;
            public ProjectDesc_Interop desc;
            public List<Run> runs;
        }

        class EngineTask
        {
            public ProgressInfo_Interop info;
            public ulong totalSize;
            public bool cancel;
            public bool closing;    // the result is fixed; a cancel comes too late
            public bool done;
            public DateTime start = DateTime.Now;
        }

        static readonly object sync = new object();
        static SortedDictionary<uint, ProjectDesc_Interop> projects = new SortedDictionary<uint, ProjectDesc_Interop>();
        static Dictionary<uint, List<Run>> history = new Dictionary<uint, List<Run>>();
        static EngineTask task;
        static Dictionary<string, string> pendingTask;
        static uint lastIrStateId = 0;
        static readonly string store = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BackOnTrack", "Projects.xml");
        const string NoRun = "0000-00-00 00:00";

        // The extensions each file category picks.
        static readonly Dictionary<CategoryType, string> categories = new Dictionary<CategoryType, string>
        {
            { CategoryType.CATEGORY_EMAIL, " .pst .ost .eml .msg .dbx .mbx .wab " },
            { CategoryType.CATEGORY_FINANCIAL, " .qdf .qif .qbw .qbb .ofx .qfx .mny .tax " },
            { CategoryType.CATEGORY_MUSIC, " .mp3 .wma .wav .m4a .aac .flac .ogg .mid " },
            { CategoryType.CATEGORY_PHOTO, " .jpg .jpeg .png .gif .bmp .tif .tiff .raw .heic " },
            { CategoryType.CATEGORY_PRODUCTIVITY, " .doc .docx .xls .xlsx .ppt .pptx .pdf .txt .rtf .odt .ods .odp " },
            { CategoryType.CATEGORY_VIDEOTV, " .avi .mp4 .wmv .mov .mpg .mpeg .mkv .m4v .dvr-ms .wtv " },
        };

        /// <summary>Power, tray, roll-back and boot-disc requests, recorded instead of carried out,
        /// and the disk and partition restores asked for.</summary>
        public static readonly List<string> Requests = new List<string>();

        Dictionary<uint, IntPtr> notify = new Dictionary<uint, IntPtr>();

        public CallerWrapper(bool isNotify)
        {
        }

        // The projects and their runs as the last process left them.
        static CallerWrapper()
        {
            if (!File.Exists(store)) return;
            try
            {
                using (FileStream f = File.OpenRead(store))
                {
                    foreach (Saved p in (List<Saved>)new XmlSerializer(typeof(List<Saved>)).Deserialize(f))
                    {
                        projects[p.id] = Copy(p.desc);
                        history[p.id] = p.runs;
                        foreach (Run r in p.runs) lastIrStateId = Math.Max(lastIrStateId, r.entry.irPointInfo.irStateId);
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // An unreadable file leaves no project.
            }
        }

        // Writes every project with its runs; the caller holds sync.
        static void Save()
        {
            List<Saved> all = new List<Saved>();
            foreach (KeyValuePair<uint, ProjectDesc_Interop> p in projects) all.Add(new Saved { id = p.Key, desc = p.Value, runs = history[p.Key] });
            Directory.CreateDirectory(Path.GetDirectoryName(store));
            using (FileStream f = File.Create(store))
            {
                new XmlSerializer(typeof(List<Saved>)).Serialize(f, all);
            }
        }

        public void Dispose()
        {
            lock (sync)
            {
                notify.Clear();
            }
        }

        public int GetServerState()
        {
            return (int)SERVER_ST.SERVER_ST_RUNNING;
        }

        public bool HasClientConnect()
        {
            return false;
        }

        #region Projects
        public int CreateProject(ref ProjectDesc_Interop desc, ref uint projectId)
        {
            lock (sync)
            {
                // The one-click computer, one-click files and restore-point projects take ids 1, 2 and 3.
                uint id = 0;
                if (desc.projType == (int)ProjectType_Interop.EntireComputer) id = 1;
                if (desc.projType == (int)ProjectType_Interop.FilesAndFolders) id = 2;
                if (desc.projType == (int)ProjectType_Interop.ImageRecovery) id = 3;
                if (id == 0 || projects.ContainsKey(id))
                {
                    id = 4;
                    while (projects.ContainsKey(id)) id++;
                }
                history[id] = new List<Run>();
                projectId = id;
                Keep(id, desc);
            }
            Schedule(projectId, desc);
            return 0;
        }

        public int UpdateProject(uint projectId, ref ProjectDesc_Interop desc)
        {
            lock (sync)
            {
                if (!projects.ContainsKey(projectId)) return (int)BOTError.BOTError_NoActiveProject;
                Keep(projectId, desc);
            }
            Schedule(projectId, desc);
            return 0;
        }

        public int RemoveProject(uint projectId)
        {
            lock (sync)
            {
                if (!projects.Remove(projectId)) return (int)BOTError.BOTError_NoActiveProject;
                history.Remove(projectId);
                Save();
            }
            Schedule(projectId, new ProjectDesc_Interop());
            return 0;
        }

        // Stores the project with its next run and writes the file; the caller holds sync. The
        // engine owns the last run: an update keeps the stored one, a create starts with none.
        static void Keep(uint projectId, ProjectDesc_Interop desc)
        {
            ProjectDesc_Interop stored;
            projects.TryGetValue(projectId, out stored);
            desc.lastRunTime = stored.lastRunTime;
            desc.lastRunErrorCode = stored.lastRunErrorCode;
            desc.nextRunTime = NextRun(desc);
            projects[projectId] = Copy(desc);
            Save();
        }

        // The next daily, weekly (schedule_dayof 0 = Sunday) or monthly (day schedule_dayof) time
        // at schedule_hour:schedule_minute, local. Run once is run by the UI itself, as the only
        // choice left without the right to create tasks, so it is not scheduled.
        static string NextRun(ProjectDesc_Interop d)
        {
            DateTime now = DateTime.Now;
            DateTime at = now.Date.AddHours(Math.Max(0, d.schedule_hour)).AddMinutes(Math.Max(0, d.schedule_minute));
            for (int i = 0; i < 62; i++, at = at.AddDays(1))
            {
                if (at > now && (d.scheduleType == (int)ProjectScheduleType_Interop.PST_Daily
                    || d.scheduleType == (int)ProjectScheduleType_Interop.PST_Weekly && (int)at.DayOfWeek == Math.Max(0, d.schedule_dayof) % 7
                    || d.scheduleType == (int)ProjectScheduleType_Interop.PST_Monthly && at.Day == Math.Min(31, Math.Max(1, d.schedule_dayof))))
                    return at.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
            }
            return NoRun;
        }

        // Makes, replaces or deletes the scheduled task that starts the program with
        // -project N -backup at the project's times. Where schtasks does not answer (Mono), the
        // schedule is only kept.
        static void Schedule(uint projectId, ProjectDesc_Interop desc)
        {
            string name = "\"BackOnTrack Project " + projectId + "\"";
            string args = "/Delete /F /TN " + name;
            string next = NextRun(desc);
            if (next != NoRun)
            {
                DateTime at = DateTime.ParseExact(next, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                string[] every = { "DAILY", "WEEKLY /D " + at.DayOfWeek.ToString().Substring(0, 3).ToUpperInvariant(), "MONTHLY /D " + at.Day };
                args = "/Create /F /TN " + name + " /SC " + every[desc.scheduleType - (int)ProjectScheduleType_Interop.PST_Daily] + " /ST " + next.Substring(11)
                    + " /TR \"\\\"" + typeof(CallerWrapper).Assembly.Location + "\\\" -project " + projectId + " -backup\"";
            }
            try
            {
                ProcessStartInfo start = new ProcessStartInfo("schtasks.exe", args);
                start.UseShellExecute = false;
                start.CreateNoWindow = true;
                using (Process schtasks = Process.Start(start))
                {
                    schtasks.WaitForExit(10000);
                }
            }
            catch (Exception)
            {
                // No task scheduler here.
            }
        }

        public int QueryProject(uint projectId, ref ProjectDesc_Interop desc)
        {
            return QueryProject(projectId, ref desc, (short)-1);
        }

        public int QueryProject(uint projectId, ref ProjectDesc_Interop desc, short scanVol)
        {
            return FindProject(projectId, ref desc, d => OnVolume(d, scanVol));
        }

        public int QueryProject(uint projectId, ref ProjectDesc_Interop desc, string projectPath)
        {
            return FindProject(projectId, ref desc, d => OnPath(d, projectPath));
        }

        static int FindProject(uint projectId, ref ProjectDesc_Interop desc, Predicate<ProjectDesc_Interop> where)
        {
            lock (sync)
            {
                if (!projects.ContainsKey(projectId) || !where(projects[projectId])) return (int)BOTError.BOTError_NoActiveProject;
                desc = Copy(projects[projectId]);
            }
            return 0;
        }

        public int QueryProjects(ref Projects_Interop projects, bool flag)
        {
            return QueryProjects(ref projects, flag, (short)-1);
        }

        // -1 or 0 lists the projects on every volume; a drive letter lists those backed up to it.
        public int QueryProjects(ref Projects_Interop projects, bool flag, short drvLetter)
        {
            return ListProjects(ref projects, d => OnVolume(d, drvLetter));
        }

        public int QueryProjects(ref Projects_Interop projects, string networkPath, string userName, string password, bool flag)
        {
            return ListProjects(ref projects, d => OnPath(d, networkPath));
        }

        static int ListProjects(ref Projects_Interop projects, Predicate<ProjectDesc_Interop> where)
        {
            List<uint> ids = new List<uint>();
            lock (sync)
            {
                foreach (KeyValuePair<uint, ProjectDesc_Interop> p in CallerWrapper.projects)
                {
                    if (where(p.Value)) ids.Add(p.Key);
                }
            }
            projects.projectIdArray = ids.ToArray();
            projects.prjCount = (uint)ids.Count;
            return 0;
        }

        public void QueryProjectFolderInfo(uint projectId, ulong timeStamp, ref ProjectFolderInfo_Interop info)
        {
            info.name = FolderName(projectId);
        }

        public int QueryArchiveProject(uint projectId, ulong arcTimestamp, ref ProjectDesc_Interop desc, short scanVol)
        {
            return FindArchive(projectId, arcTimestamp, ref desc, d => OnVolume(d, scanVol));
        }

        public int QueryArchiveProject(uint projectId, ulong arcTimestamp, ref ProjectDesc_Interop desc, string path)
        {
            return FindArchive(projectId, arcTimestamp, ref desc, d => OnPath(d, path));
        }

        static int FindArchive(uint projectId, ulong arcTimestamp, ref ProjectDesc_Interop desc, Predicate<ProjectDesc_Interop> where)
        {
            lock (sync)
            {
                Run run = FindRun(projectId, arcTimestamp);
                if (run == null || !where(run.desc) || !Directory.Exists(SetFolder(run.desc.destination, projectId, arcTimestamp)))
                    return (int)BOTError.BOTError_DestinationNotExist;
                desc = Copy(run.desc);
            }
            return 0;
        }

        public int QueryProjectRestoreInfo(uint projectId, ref ProjectRestoreInfo_Interop info, short scanVol)
        {
            lock (sync)
            {
                if (!projects.ContainsKey(projectId) || !OnVolume(projects[projectId], scanVol)) return (int)BOTError.BOTError_NoActiveProject;
                List<Run> runs = history[projectId];
                info.prjDesc = Copy(runs.Count > 0 ? runs[runs.Count - 1].desc : projects[projectId]);
            }
            return GetDRBackupVolumesInfo(ref info.volsInfo);
        }

        public int QueryProjectHistory(uint projectId, ref HistoryArray_Interop h)
        {
            return QueryProjectHistory(projectId, ref h, (short)-1);
        }

        public int QueryProjectHistory(uint projectId, ref HistoryArray_Interop h, short scanVol)
        {
            return FindHistory(projectId, ref h, d => OnVolume(d, scanVol));
        }

        public int QueryProjectHistory(uint projectId, ref HistoryArray_Interop h, string networkPath)
        {
            return FindHistory(projectId, ref h, d => OnPath(d, networkPath));
        }

        static int FindHistory(uint projectId, ref HistoryArray_Interop h, Predicate<ProjectDesc_Interop> where)
        {
            lock (sync)
            {
                if (!projects.ContainsKey(projectId) || !where(projects[projectId])) return (int)BOTError.BOTError_NoActiveProject;
                h = History(history[projectId], 0);
            }
            return 0;
        }

        // The restore points, oldest first.
        public int QueryIRProjectHistory(uint projectId, uint queryType, ref HistoryArray_Interop h)
        {
            return QueryProjectHistory(projectId, ref h);
        }

        // The points taken after the point whose time stamp (cut to 32 bits) is pointId.
        public int QueryIRDependentStates(uint pointId, ref HistoryArray_Interop h)
        {
            lock (sync)
            {
                List<Run> runs;
                if (!history.TryGetValue(3, out runs)) return (int)BOTError.BOTError_NoActiveProject;
                int i = runs.FindIndex(r => (uint)r.entry.runTimeStamp == pointId);
                if (i < 0) return (int)BOTError.BOTError_RestoreSourceNotExist;
                h = History(runs, i + 1);
            }
            return 0;
        }

        // dest runs from the last full backup at or before srcTimeStamp up to the entry at srcTimeStamp.
        public bool GetFullHistorySegment(ref HistoryArray_Interop src, ulong srcTimeStamp, ref HistoryArray_Interop dest)
        {
            int end = -1;
            for (int i = 0; i < src.arraySize; i++)
            {
                if (((ProjectHistory_Interop)src.historyArray[i]).runTimeStamp <= srcTimeStamp) end = i;
            }
            if (end < 0) return false;
            int begin = end;
            while (begin > 0 && ((ProjectHistory_Interop)src.historyArray[begin]).nIncrenemtal != 0) begin--;
            dest.historyArray = new ProjectHistory_Interop[end - begin + 1];
            Array.Copy(src.historyArray, begin, dest.historyArray, 0, dest.historyArray.Length);
            dest.arraySize = (uint)dest.historyArray.Length;
            return true;
        }

        public int NewProjectDiscCalculate(ref ProjectDesc_Interop desc)
        {
            ProjectDesc_Interop d = Copy(desc);
            return StartTask(t =>
            {
                t.info.progressType = (uint)ProgressType.PT_SCANNING_SOURCE;
                t.totalSize = Size(Chosen(d, d.listExlcudeFolders, t));
                return 0;
            });
        }
        #endregion

        #region Tasks
        public void SetNotifyFunction(uint type, IntPtr func, IntPtr context)
        {
            lock (sync)
            {
                notify[type] = func;
            }
        }

        public int ControlProject(uint projectId, uint action)
        {
            ProjectDesc_Interop desc;
            if (action != (uint)CTLACT.TASK_CTL_RUN) return (int)BOTError.BOTError_InvalidParameters;
            lock (sync)
            {
                if (!projects.ContainsKey(projectId)) return (int)BOTError.BOTError_NoActiveProject;
                desc = Copy(projects[projectId]);
            }
            if (desc.projType == (int)ProjectType_Interop.ImageRecovery)
            {
                return StartTask(t => AddRestorePoint(projectId, desc));
            }
            return StartTask(t => Backup(projectId, desc, t));
        }

        // A disk or partition is restored file by file, in one pass reported as a full restore: the
        // files the chosen backup holds of each selected lettered source partition go back to the
        // lettered partition in the same place on the selected destination, by drive letter.
        public int ProjectRestore(uint projectId, ref ProjectRestoreData_Interop data)
        {
            ulong ts = data.rstTimeStamp;
            List<char> from = Selected(data.prjDesc.volsInfo_cs), to = Selected(data.volsInfo_cs);
            Dictionary<string, string> onto = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < Math.Min(from.Count, to.Count); i++)
            {
                onto[from[i].ToString()] = to[i] + ":\\";
            }
            return StartTask(t =>
            {
                List<string> sets;
                lock (sync)
                {
                    Requests.Add("ProjectRestore " + projectId + " " + ts);
                    t.info.isFullRestore = true;
                    Run run = FindRun(projectId, ts);
                    if (run == null) return (int)BOTError.BOTError_RestoreSourceNotExist;
                    sets = Sets(projectId, ts, Path.Combine(run.desc.destination, "RBackupSets", FolderName(projectId)));
                }
                if (onto.Count == 0) return (int)BOTError.BOTError_SIBTargetNotExist;
                return RestoreSets(sets, new List<string> { "" }, (set, f) =>
                {
                    string[] o = Origin(set, f);
                    return onto.ContainsKey(o[0]) ? onto[o[0]] + o[1] : null;
                }, true, t);
            });
        }

        // Removes the backup set (or restore point) at that time, with the sets and points built on it.
        public int DeleteBackupSet(ref OldestRBackupSetInfo_Interop backupSet)
        {
            uint projectId = backupSet.backupSetID;
            ulong ts = backupSet.backupSetTimeStamp;
            return StartTask(t =>
            {
                List<string> sets = new List<string>();
                lock (sync)
                {
                    List<Run> runs;
                    if (!history.TryGetValue(projectId, out runs)) return (int)BOTError.BOTError_NoActiveProject;
                    int begin = runs.FindIndex(r => r.entry.runTimeStamp == ts);
                    if (begin < 0) return (int)BOTError.BOTError_RestoreSourceNotExist;
                    // Every later restore point depends on this one (see QueryIRDependentStates).
                    bool ir = runs[begin].desc.projType == (int)ProjectType_Interop.ImageRecovery;
                    int end = begin + 1;
                    while (end < runs.Count && (ir || runs[end].entry.nIncrenemtal != 0)) end++;
                    for (int i = begin; i < end; i++)
                    {
                        if (runs[i].desc.destination != null) sets.Add(SetFolder(runs[i].desc.destination, projectId, runs[i].entry.runTimeStamp));
                    }
                    runs.RemoveRange(begin, end - begin);
                    Save();
                }
                foreach (string set in sets)
                {
                    if (Directory.Exists(set)) Directory.Delete(set, true);
                }
                return 0;
            });
        }

        // taskXml is a dict of <key>name</key> followed by a <string> or an <array> of <string>s.
        public bool CreateTask(string taskXml, ref uint taskId)
        {
            Dictionary<string, string> keys = new Dictionary<string, string>();
            try
            {
                string key = null;
                foreach (XElement e in XElement.Parse(taskXml).Elements("dict").Elements())
                {
                    if (e.Name == "key") key = e.Value;
                    else if (e.Name == "array") foreach (XElement s in e.Elements("string")) keys[key] = keys.ContainsKey(key) ? keys[key] + "\n" + s.Value : s.Value;
                    else keys[key] = e.Value;
                }
            }
            catch (System.Xml.XmlException)
            {
                return false;
            }
            if (!keys.ContainsKey("ProjectId") || !keys.ContainsKey("TimePoints") || !keys.ContainsKey("RestoreSourcePath")) return false;
            lock (sync)
            {
                pendingTask = keys;
            }
            taskId = 0;
            return true;
        }

        public bool TaskControl(uint taskId, ref TaskCtlCmdData_Interop cmd)
        {
            if (cmd.taskCtl == (uint)TASK_CTL_TYPE.TASK_CTL_CANCEL)
            {
                lock (sync)
                {
                    if (task == null || task.closing) return false;
                    task.cancel = true;
                }
                cmd.generalResult = 0;
                return true;
            }
            Dictionary<string, string> keys;
            lock (sync)
            {
                keys = pendingTask;
                pendingTask = null;
            }
            if (keys == null) return false;
            cmd.generalResult = StartTask(t => RestoreFiles(keys, t));
            return cmd.generalResult == 0;
        }

        public int GetTaskProgInfo(uint taskId, ref ProgressInfo_Interop info)
        {
            lock (sync)
            {
                if (task == null || task.done) return (int)BOTError.BOTError_NoActiveTask;
                task.info.timeSpent = (ulong)(DateTime.Now - task.start).TotalMilliseconds;
                info = task.info;
            }
            return 0;
        }

        // Reads back every file of the backup sets on that drive.
        public int ControlProjectVerify(short driveCharCode)
        {
            string root = (char)driveCharCode + ":\\RBackupSets";
            return StartTask(t =>
            {
                t.info.progressType = (uint)STEP_TYPE.STEP_VERIFY;
                if (!Directory.Exists(root)) return (int)BOTError.BOTError_DestinationNotExist;
                List<string> files = Files(new string[] { root }, null, t);
                try
                {
                    return CopyFiles(files, null, t);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    // A file of a backup set that cannot be read fails the verify.
                    return (int)BOTError.BOTError_ReadStreamFromBackupSetFail;
                }
            });
        }

        // Starts the one task; work returns its error code, and the task ends with one CBT_TASK_END
        // unless taskEnd is false (a boot-media task ends through its own notify function).
        int StartTask(Func<EngineTask, int> work, bool taskEnd = true)
        {
            EngineTask t = new EngineTask();
            lock (sync)
            {
                if (task != null && !task.done) return (int)BOTError.BOTError_Busy;
                task = t;
            }
            Thread worker = new Thread(() =>
            {
                int err = Guarded(() => work(t));
                lock (sync)
                {
                    if (t.cancel && !t.closing) err = (int)BOTError.BOTError_Cancelled;
                    t.closing = true;
                }
                TaskEnd_Interop end = new TaskEnd_Interop();
                end.taskErr = err;
                end.totalSize = err == 0 ? t.totalSize : 0;
                IntPtr fn = taskEnd ? Slot((uint)BOTCallbackFuncType.CBT_TASK_END) : IntPtr.Zero;
                if (fn != IntPtr.Zero)
                {
                    ((NotifyFunctionTaskEndDelegate)Marshal.GetDelegateForFunctionPointer(fn, typeof(NotifyFunctionTaskEndDelegate)))(IntPtr.Zero, ref end);
                }
                lock (sync)
                {
                    t.done = true;
                }
            });
            worker.IsBackground = true;
            worker.Start();
            return 0;
        }

        // A write that fails ends the work with a write error.
        static int Guarded(Func<int> work)
        {
            try
            {
                return work();
            }
            catch (IOException)
            {
                return (int)BOTError.BOTError_SIBWrite2DestFile;
            }
            catch (UnauthorizedAccessException)
            {
                return (int)BOTError.BOTError_SIBWrite2DestFile;
            }
        }

        IntPtr Slot(uint type)
        {
            IntPtr fn;
            lock (sync)
            {
                notify.TryGetValue(type, out fn);
            }
            return fn;
        }

        // A full backup copies every file; an incremental copies those written since the last run.
        int Backup(uint projectId, ProjectDesc_Interop desc, EngineTask t)
        {
            DateTime started = DateTime.UtcNow;
            DateTime now = started.AddTicks(-(started.Ticks % TimeSpan.TicksPerSecond));
            ulong ts = (ulong)now.ToFileTimeUtc();
            string root = Path.GetPathRoot(desc.destination);
            int err = (int)BOTError.BOTError_DestinationNotExist;
            string set = null;

            int incremental = 0;
            DateTime since = DateTime.MinValue;
            lock (sync)
            {
                List<Run> runs = history[projectId];
                if (runs.Count > 0 && desc.incrementalType != (int)ProjectIncrementalType_Interop.ProjectIncrementalType_Full)
                {
                    Run last = runs[runs.Count - 1];
                    if (last.entry.nIncrenemtal < desc.incrementalTimes)
                    {
                        incremental = last.entry.nIncrenemtal + 1;
                        since = last.started;
                    }
                }
            }

            if (!string.IsNullOrEmpty(root) && Directory.Exists(root))
            {
                t.info.progressType = (uint)ProgressType.PT_SCANNING_SOURCE;
                // Earlier backup sets are left out when the destination lies inside a source.
                List<string> exclude = new List<string>(desc.listExlcudeFolders);
                exclude.Add(Path.Combine(desc.destination, "RBackupSets"));
                List<string> files = Chosen(desc, exclude.ToArray(), t).FindAll(f => Info(f)?.LastWriteTimeUtc >= since);
                set = SetFolder(desc.destination, projectId, ts);
                err = Guarded(() =>
                {
                    Directory.CreateDirectory(set);
                    return CopyFiles(files, f => Path.Combine(set, Environment.MachineName, f.Replace(":", "").TrimStart('\\', '/')), t);
                });
            }

            // A failed run is recorded too, with its error.
            lock (sync)
            {
                if (t.cancel) err = (int)BOTError.BOTError_Cancelled;
                t.closing = true;
                if (projects.ContainsKey(projectId))
                {
                    ProjectDesc_Interop stored = projects[projectId];
                    stored.lastRunTime = now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                    stored.lastRunErrorCode = err;
                    stored.nextRunTime = NextRun(stored);
                    projects[projectId] = stored;
                    if (err == 0)
                    {
                        Run run = new Run();
                        run.entry.runTimeStamp = ts;
                        run.entry.nIncrenemtal = incremental;
                        run.desc = Copy(stored);
                        run.started = started;
                        history[projectId].Add(run);
                    }
                    Save();
                }
            }
            if (err != 0 && set != null && Directory.Exists(set)) Directory.Delete(set, true);
            return err;
        }

        // A restore point records the project's description under a new state id.
        int AddRestorePoint(uint projectId, ProjectDesc_Interop desc)
        {
            DateTime now = DateTime.UtcNow;
            lock (sync)
            {
                Run run = new Run();
                run.entry.runTimeStamp = (ulong)now.ToFileTimeUtc();
                run.entry.irPointInfo.irStateType = (int)IRSavePointType.manual;
                run.entry.irPointInfo.irStateDesc = desc.description;
                run.entry.irPointInfo.irStateId = ++lastIrStateId;
                run.desc = desc;
                history[projectId].Add(run);
                ProjectDesc_Interop stored = projects[projectId];
                stored.lastRunTime = now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                stored.lastRunErrorCode = 0;
                projects[projectId] = stored;
                Save();
            }
            return 0;
        }

        // Copies the chosen paths out of the backup set at the time point and the sets it builds on;
        // with a category choice, only files of those categories or of whole included folders.
        int RestoreFiles(Dictionary<string, string> keys, EngineTask t)
        {
            uint projectId = uint.Parse(keys["ProjectId"]);
            DateTime point = DateTime.ParseExact(keys["TimePoints"].Split('\n')[0], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            ulong ts = (ulong)DateTime.SpecifyKind(point, DateTimeKind.Utc).ToFileTimeUtc();
            string source = Path.Combine(keys["RestoreSourcePath"], FolderName(projectId));
            List<string> sets;
            string[] whole = new string[0];
            lock (sync)
            {
                sets = Sets(projectId, ts, source);
                Run run = FindRun(projectId, ts);
                if (run != null) whole = run.desc.listIncludeFolders;
            }

            List<string> paths = new List<string>();
            foreach (string key in new string[] { "DR_SFR", "SFR" })
            {
                if (keys.ContainsKey(key) && keys[key].Length > 0) paths.AddRange(keys[key].Split('\n'));
            }
            if (paths.Count == 0) paths.Add("");
            bool original = keys.ContainsKey("RestoreToOriginal") && keys["RestoreToOriginal"] == "1";
            bool overwrite = keys.ContainsKey("RestoreOverWriteFile") && keys["RestoreOverWriteFile"] == "1";
            string destination = keys.ContainsKey("Destination") ? keys["Destination"] : "";
            ulong bits;
            ulong.TryParse(keys.ContainsKey("IncludeCategory") ? keys["IncludeCategory"] : "", out bits);

            return RestoreSets(sets, paths, (set, f) =>
            {
                // <set>\<computer>\C\Users\a.txt goes back to C:\Users\a.txt, or to <destination>\C\Users\a.txt;
                // <set>\<computer>\server\share\a.txt to \\server\share\a.txt (a rooted path under Mono keeps one /).
                string[] o = Origin(set, f);
                string from = o[0].Length == 1 ? o[0] + ":\\" + o[1] : Path.Combine(Path.DirectorySeparatorChar == '\\' ? "\\\\" : "/", o[0], o[1]);
                return !Counts(from, bits, whole) ? null : original ? from : Path.Combine(destination, o[0], o[1]);
            }, overwrite, t);
        }

        // The folders of the backup set at ts under source and of the sets it builds on, oldest
        // first; the caller holds sync.
        List<string> Sets(uint projectId, ulong ts, string source)
        {
            List<string> sets = new List<string>();
            HistoryArray_Interop chain = new HistoryArray_Interop();
            List<Run> runs;
            HistoryArray_Interop all = History(history.TryGetValue(projectId, out runs) ? runs : new List<Run>(), 0);
            if (GetFullHistorySegment(ref all, ts, ref chain))
            {
                foreach (ProjectHistory_Interop h in chain.historyArray) sets.Add(Path.Combine(source, SetName(h.runTimeStamp)));
            }
            else
            {
                sets.Add(Path.Combine(source, SetName(ts)));
            }
            return sets;
        }

        // Restores the paths chosen in the sets (oldest first): each file comes back from the
        // newest set that holds it, to map(set, file), or not when that is null. Only files that
        // were at their target before the restore depend on overwrite.
        static int RestoreSets(List<string> sets, List<string> paths, Func<string, string, string> map, bool overwrite, EngineTask t)
        {
            Dictionary<string, string> plan = new Dictionary<string, string>();
            HashSet<string> taken = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (int i = sets.Count - 1; i >= 0; i--)
            {
                if (!Directory.Exists(sets[i])) return (int)BOTError.BOTError_RestoreSourceNotExist;
                List<string> selected = new List<string>();
                foreach (string p in paths) selected.Add(Path.Combine(sets[i], p.Trim('\\').Replace('\\', Path.DirectorySeparatorChar)));
                foreach (string f in Files(selected.ToArray(), null, t))
                {
                    string to = map(sets[i], f);
                    if (to != null && taken.Add(to) && (overwrite || !File.Exists(to))) plan[f] = to;
                }
            }
            return CopyFiles(new List<string>(plan.Keys), f => plan[f], t);
        }

        // <set>\<computer>\C\Users\a.txt gives { "C", "Users\a.txt" }.
        static string[] Origin(string set, string f)
        {
            string[] parts = f.Substring(set.Length).Trim('\\', '/').Split('\\', '/');
            return new string[] { parts[1], string.Join(Path.DirectorySeparatorChar.ToString(), parts, 2, parts.Length - 2) };
        }

        // The files a backup of desc takes: those of its categories under listFolders (all of
        // them when categoryBits is 0, as for disks and partitions) and all of listIncludeFolders.
        static List<string> Chosen(ProjectDesc_Interop desc, string[] exclude, EngineTask t)
        {
            List<string> sources = new List<string>(desc.listFolders);
            sources.AddRange(desc.listIncludeFolders);
            return Files(sources.ToArray(), exclude, t).FindAll(f => Counts(f, desc.categoryBits, desc.listIncludeFolders));
        }

        static bool Counts(string file, ulong bits, string[] whole)
        {
            if (bits == 0 || Under(file, whole)) return true;
            string ext = " " + Path.GetExtension(file).ToLowerInvariant() + " ";
            foreach (KeyValuePair<CategoryType, string> c in categories)
            {
                if ((bits & (ulong)c.Key) != 0 && c.Value.Contains(ext)) return true;
            }
            return false;
        }

        static bool Under(string path, string[] folders)
        {
            return folders != null && Array.Exists(folders, x => !string.IsNullOrEmpty(x) && path.StartsWith(x, StringComparison.OrdinalIgnoreCase));
        }

        // The file's details, or null when it vanished, is denied or its path is too long.
        static FileInfo Info(string f)
        {
            try
            {
                FileInfo info = new FileInfo(f);
                return info.Exists ? info : null;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return null;
            }
        }

        static ulong Size(List<string> files)
        {
            ulong total = 0;
            foreach (string f in files) total += (ulong)(Info(f)?.Length ?? 0);
            return total;
        }

        // Lists the files under each path (a file or a folder), leaving out the excluded ones.
        static List<string> Files(string[] paths, string[] exclude, EngineTask t)
        {
            List<string> files = new List<string>();
            Stack<string> folders = new Stack<string>();
            HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string p in paths)
            {
                if (File.Exists(p)) files.Add(p);
                else if (Directory.Exists(p)) folders.Push(p);
            }
            while (folders.Count > 0 && !t.cancel)
            {
                string folder = folders.Pop();
                if (Under(folder, exclude) || !seen.Add(folder)) continue;
                try
                {
                    foreach (string d in Directory.GetDirectories(folder)) folders.Push(d);
                    foreach (string f in Directory.GetFiles(folder))
                    {
                        if (exclude == null || !Array.Exists(exclude, x => string.Equals(x, f, StringComparison.OrdinalIgnoreCase))) files.Add(f);
                    }
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    // A folder the service may not read, that vanished or whose path is too long
                    // is left out.
                }
            }
            return files;
        }

        // Copies each file to target(file), or only reads it when target is null; a null target
        // for a file skips it. Progress is kept in the task.
        static int CopyFiles(List<string> files, Func<string, string> target, EngineTask t)
        {
            ulong total = Size(files);
            lock (sync)
            {
                t.info.fileRemaining = (ulong)files.Count;
                t.info.bytesRemaining = total;
            }
            byte[] buffer = new byte[1 << 20];
            foreach (string f in files)
            {
                if (t.cancel) return (int)BOTError.BOTError_Cancelled;
                string to = target == null ? null : target(f);
                lock (sync)
                {
                    t.info.copyFrom = Path.GetDirectoryName(f);
                    t.info.copyTo = to == null ? null : Path.GetDirectoryName(to);
                    t.info.copyingFileName = f;
                }
                if (target != null && to == null) continue;
                FileStream input;
                try
                {
                    input = File.OpenRead(f);
                }
                catch (Exception e) when (target != null && (e is IOException || e is UnauthorizedAccessException))
                {
                    // A file in use by the system (it cannot be read without a shadow copy), that
                    // vanished, is denied or whose path is too long is left out.
                    continue;
                }
                if (to != null) Directory.CreateDirectory(Path.GetDirectoryName(to));
                using (input)
                using (Stream output = to == null ? Stream.Null : File.Create(to))
                {
                    int n;
                    while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, n);
                        lock (sync)
                        {
                            t.info.bytesCopyed += (ulong)n;
                            t.info.bytesRemaining -= (ulong)n;
                            t.info.progressPercent = (ushort)(t.info.bytesCopyed * 100 / total);
                            double secs = (DateTime.Now - t.start).TotalSeconds;
                            t.info.currentRate = secs > 0 ? t.info.bytesCopyed / 1024.0 / secs : 0;
                        }
                    }
                }
                if (to != null) File.SetLastWriteTimeUtc(to, File.GetLastWriteTimeUtc(f));
                lock (sync)
                {
                    t.info.fileCopyed++;
                    t.info.fileRemaining--;
                    t.info.copyedFileName = f;
                }
            }
            lock (sync)
            {
                t.info.progressPercent = 100;
            }
            return 0;
        }
        #endregion

        #region Restore points
        public int IrEnable()
        {
            return SetIr(true);
        }

        // Turning restore points off also removes every restore point.
        public int IrDisable()
        {
            return SetIr(false);
        }

        int SetIr(bool enable)
        {
            lock (sync)
            {
                if (!projects.ContainsKey(3)) return (int)BOTError.BOTError_NoActiveProject;
                ProjectDesc_Interop desc = projects[3];
                desc.irInf.isEnableIR = enable;
                projects[3] = desc;
                if (!enable) history[3].Clear();
                Save();
            }
            return 0;
        }

        // The computer is not rolled back; the point is checked and the request recorded.
        public int IrStateRestore(uint pointId)
        {
            lock (sync)
            {
                List<Run> runs;
                if (!history.TryGetValue(3, out runs) || !runs.Exists(r => r.entry.irPointInfo.irStateId == pointId))
                    return (int)BOTError.BOTError_RestoreSourceNotExist;
                Requests.Add("IrStateRestore " + pointId);
            }
            return 0;
        }
        #endregion

        #region Disks, media and the computer
        // The machine's internal physical disks with their partitions; where WMI does not answer
        // (Mono), one disk holding each ready fixed drive as a partition.
        public int GetDRBackupVolumesInfo(ref EntireComputerInf_Interop vols)
        {
            List<DiskInf_Interop> disks = Disks(new List<char>());
            if (disks == null)
            {
                List<PartInf_Interop> parts = new List<PartInf_Interop>();
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    if (drive.DriveType == DriveType.Fixed && drive.IsReady) parts.Add(Part(parts.Count, drive, 0));
                }
                disks = new List<DiskInf_Interop> { Disk(0, parts) };
            }
            vols.arrDiskInf = disks.ToArray();
            vols.nDiskCount = disks.Count;
            vols.nPCTotalBytes = vols.nPCUsedTotalBytes = 0;
            foreach (DiskInf_Interop disk in disks)
            {
                vols.nPCTotalBytes += disk.nDiskTotalBytes;
                vols.nPCUsedTotalBytes += disk.nDiskUsedTotalBytes;
            }
            return 0;
        }

        // A fixed drive is internal unless WMI places it on a USB or external disk.
        public bool IsInternalDisk(string driveLetter)
        {
            List<char> outside = new List<char>();
            Disks(outside);
            return new DriveInfo(driveLetter).DriveType == DriveType.Fixed && !outside.Contains(char.ToUpper(driveLetter[0]));
        }

        // The internal physical disks (removable media left out) as DiskWrap/ListDisk.cs queries
        // them; the drive letters on USB and external disks, which are left out too, are added to
        // outside. Null when WMI fails.
        static List<DiskInf_Interop> Disks(List<char> outside)
        {
            try
            {
                List<DiskInf_Interop> disks = new List<DiskInf_Interop>();
                foreach (ManagementObject d in new ManagementObjectSearcher("select DeviceID, Index, Size, InterfaceType, MediaType from Win32_DiskDrive").Get())
                {
                    string media = d["MediaType"] as string ?? "";
                    if (d["Size"] == null || media.StartsWith("Removable")) continue;
                    bool external = "USB".Equals(d["InterfaceType"]) || media.StartsWith("External");
                    List<PartInf_Interop> parts = new List<PartInf_Interop>();
                    foreach (ManagementObject p in Associators("Win32_DiskDrive", d, "Win32_DiskDriveToDiskPartition"))
                    {
                        DriveInfo drive = null;
                        foreach (ManagementObject l in Associators("Win32_DiskPartition", p, "Win32_LogicalDiskToPartition")) drive = new DriveInfo((string)l["DeviceID"]);
                        if (drive != null && external) outside.Add(char.ToUpper(drive.Name[0]));
                        parts.Add(Part(parts.Count, drive, Convert.ToUInt64(p["Size"])));
                    }
                    if (external) continue;
                    DiskInf_Interop disk = Disk(Convert.ToInt32(d["Index"]), parts);
                    disk.nDiskTotalBytes = Convert.ToUInt64(d["Size"]);
                    disks.Add(disk);
                }
                return disks;
            }
            catch (Exception)
            {
                return null;
            }
        }

        static ManagementObjectCollection Associators(string type, ManagementObject o, string assocClass)
        {
            return new ManagementObjectSearcher(string.Format("associators of {{{0}.DeviceID='{1}'}} where AssocClass = {2}", type, o["DeviceID"], assocClass)).Get();
        }

        // A partition of size bytes, or of the size of its drive when that is ready.
        static PartInf_Interop Part(int index, DriveInfo drive, ulong size)
        {
            PartInf_Interop part = new PartInf_Interop();
            part.nPartIndex = index;
            part.nPartTotalBytes = size;
            part.VolSetGuid = "";
            part.szDriveLabel = "";
            if (drive != null)
            {
                part.chDriveLetter = drive.Name.Length > 1 && drive.Name[1] == ':' ? (ushort)char.ToUpper(drive.Name[0]) : (ushort)0;
                if (drive.IsReady)
                {
                    part.nPartTotalBytes = (ulong)drive.TotalSize;
                    part.nPartUsedBytes = (ulong)(drive.TotalSize - drive.TotalFreeSpace);
                    part.szDriveLabel = drive.VolumeLabel;
                }
            }
            return part;
        }

        static DiskInf_Interop Disk(int index, List<PartInf_Interop> parts)
        {
            DiskInf_Interop disk = new DiskInf_Interop();
            disk.nDiskIndex = index;
            disk.arrPartInf = parts.ToArray();
            disk.nPartCount = parts.Count;
            foreach (PartInf_Interop part in parts)
            {
                disk.nDiskTotalBytes += part.nPartTotalBytes;
                disk.nDiskUsedTotalBytes += part.nPartUsedBytes;
            }
            return disk;
        }

        // The drive letters of the selected disk's lettered partitions, or of the selected
        // partition, in order.
        static List<char> Selected(EntireComputerInf_Interop vols)
        {
            List<char> letters = new List<char>();
            for (int d = 0; d < vols.nDiskCount; d++)
            {
                for (int p = 0; p < vols.arrDiskInf[d].nPartCount; p++)
                {
                    PartInf_Interop part = vols.arrDiskInf[d].arrPartInf[p];
                    if ((vols.arrDiskInf[d].bSelected || part.bSelected) && part.chDriveLetter != 0) letters.Add((char)part.chDriveLetter);
                }
            }
            return letters;
        }

        public void OpenTray(short drive)
        {
            Requests.Add("OpenTray " + (char)drive);
        }

        public void CloseTray(short drive)
        {
            Requests.Add("CloseTray " + (char)drive);
        }

        // Each optical drive is listed as writable optical media.
        public int ScanOpticalMedia(ref BootMediaArray_Interop arr)
        {
            List<BootMedia_Interop> media = new List<BootMedia_Interop>();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (drive.DriveType != DriveType.CDRom) continue;
                BootMedia_Interop m = new BootMedia_Interop();
                m.mediaType = BootMediaType_Interop.OPTICAL_BM_Interop;
                m.mediaVolume = drive.Name.Substring(0, 1);
                m.mediaDesc = drive.Name + (drive.IsReady ? " " + drive.VolumeLabel : "");
                media.Add(m);
            }
            arr.bootMediaArray = media.ToArray();
            return 0;
        }

        // Burning is a device this stand-in does not drive: on a ready optical drive the request is
        // recorded and ends with 0, on any other drive with "open device failed".
        public int CreateBootMedia(ref CreateBootMediaArg_Interop arg)
        {
            IntPtr notifyFunc = arg.noitfyFunc;
            IntPtr context = arg.notifyContext;
            string volume = arg.mediaVolume;
            return StartTask(t =>
            {
                DriveInfo drive = new DriveInfo(volume);
                BootMediaNotify_Interop end = new BootMediaNotify_Interop();
                end.notifyType = BootMediaNotifyType_Interop.bootmedia_end;
                bool ready = drive.DriveType == DriveType.CDRom && drive.IsReady;
                lock (sync)
                {
                    if (ready) Requests.Add("CreateBootMedia " + volume);
                }
                end.endResult = ready ? 0 : (int)BOTError.BOTError_BootDiscOpenDeviceFailed;
                if (notifyFunc != IntPtr.Zero)
                {
                    ((BootMediaNotify)Marshal.GetDelegateForFunctionPointer(notifyFunc, typeof(BootMediaNotify)))(context, ref end);
                }
                return end.endResult;
            }, false);
        }

        // The index of a backup set is the set folder itself, so it is read where it is.
        public int GetDRSFRIndexPath(ref DR_SFR_Index_Info_Interop info)
        {
            info.newPath = info.indexPath;
            info.bRet = Directory.Exists(info.indexPath);
            for (int i = 0; i < info.inc_count; i++)
            {
                info.newPathInc[i] = info.indexPathInc[i];
                info.bRet = info.bRet && Directory.Exists(info.indexPathInc[i]);
            }
            return 0;
        }

        public void HibernateComputer()
        {
            Requests.Add("HibernateComputer");
        }

        public void SleepComputer()
        {
            Requests.Add("SleepComputer");
        }

        public void ShutdownComputer(uint type)
        {
            Requests.Add("ShutdownComputer " + type);
        }

        public string GetUserDefaultTimeFormat()
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
        }
        #endregion

        #region Strings
        // One-way and deterministic: project passwords are compared in this form.
        public string EncryptString(string s)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.Unicode.GetBytes(s)));
            }
        }

        public string EncryptStringByKey(string s)
        {
            using (Aes aes = KeyedAes())
            {
                byte[] plain = Encoding.Unicode.GetBytes(s);
                return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        public string DecryptStringByKey(string s)
        {
            using (Aes aes = KeyedAes())
            {
                byte[] cipher = Convert.FromBase64String(s);
                return Encoding.Unicode.GetString(aes.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        static Aes KeyedAes()
        {
            Aes aes = Aes.Create();
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes("BOTEngineWrapper.CallerWrapper"));
            }
            aes.IV = new byte[16];
            return aes;
        }
        #endregion

        #region Helpers
        static string FolderName(uint projectId)
        {
            return "Project " + projectId;
        }

        static string SetName(ulong ts)
        {
            return "Backup Set " + DateTime.FromFileTimeUtc((long)ts).ToString("yyyy-MM-dd HHmmss", CultureInfo.InvariantCulture);
        }

        static string SetFolder(string destination, uint projectId, ulong ts)
        {
            return Path.Combine(destination, "RBackupSets", FolderName(projectId), SetName(ts));
        }

        static bool OnVolume(ProjectDesc_Interop desc, short drv)
        {
            return drv <= 0 || (desc.destination != null && desc.destination.StartsWith((char)drv + ":", StringComparison.OrdinalIgnoreCase));
        }

        static bool OnPath(ProjectDesc_Interop desc, string path)
        {
            return path != null && desc.destination != null && desc.destination.TrimEnd('\\').StartsWith(path.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase);
        }

        static Run FindRun(uint projectId, ulong ts)
        {
            List<Run> runs;
            return history.TryGetValue(projectId, out runs) ? runs.Find(r => r.entry.runTimeStamp == ts) : null;
        }

        static HistoryArray_Interop History(List<Run> runs, int from)
        {
            HistoryArray_Interop h = new HistoryArray_Interop();
            h.historyArray = new ProjectHistory_Interop[runs.Count - from];
            for (int i = from; i < runs.Count; i++) h.historyArray[i - from] = runs[i].entry;
            h.arraySize = (uint)h.historyArray.Length;
            return h;
        }

        // A copy with every array its own, non-null and sized to its count.
        static ProjectDesc_Interop Copy(ProjectDesc_Interop desc)
        {
            desc.listFolders = desc.listFolders == null ? new string[0] : (string[])desc.listFolders.Clone();
            desc.listIncludeFolders = desc.listIncludeFolders == null ? new string[0] : (string[])desc.listIncludeFolders.Clone();
            desc.listExlcudeFolders = desc.listExlcudeFolders == null ? new string[0] : (string[])desc.listExlcudeFolders.Clone();
            DiskInf_Interop[] disks = desc.volsInfo_cs.arrDiskInf ?? new DiskInf_Interop[0];
            desc.volsInfo_cs.nDiskCount = Math.Min(desc.volsInfo_cs.nDiskCount, disks.Length);
            desc.volsInfo_cs.arrDiskInf = new DiskInf_Interop[desc.volsInfo_cs.nDiskCount];
            for (int i = 0; i < desc.volsInfo_cs.nDiskCount; i++)
            {
                DiskInf_Interop disk = disks[i];
                PartInf_Interop[] parts = disk.arrPartInf ?? new PartInf_Interop[0];
                disk.nPartCount = Math.Min(disk.nPartCount, parts.Length);
                disk.arrPartInf = new PartInf_Interop[disk.nPartCount];
                Array.Copy(parts, disk.arrPartInf, disk.nPartCount);
                desc.volsInfo_cs.arrDiskInf[i] = disk;
            }
            return desc;
        }
        #endregion
    }
}
