/*
 * Drives the wizard page where the user picks files and folders to restore from the selected
 * backup timepoints. A double-click on the list sorts the timepoints and builds one index path per
 * timepoint. In DR mode the engine first copies those indexes on a worker thread, and the SFR
 * dialog then opens on the UI thread. The paths chosen in the dialog replace the list, and
 * MergeList trims nested and duplicate entries. In DR mode FillDRFullPath then walks the index and
 * sorts each file it reaches into aryFullPath or aryIncPath. Deleting rows unchecks them in the
 * shared SFRViewModel tree and, in DR mode, rebuilds both file lists.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BOT;
using Microsoft.Win32;
using System.Threading;
using System.Timers;
using System.IO;
using System.Windows.Threading;

namespace BOT
{
    public partial class PgFR_4Content : StepPage
    {
        /// <summary>
        /// Passed to the project manager with each timestamp to look up the backup set folder name.
        /// </summary>
        private uint nProjectId = 0;//project id
        /// <summary>
        /// Root folder of the backups; MakeProjectPath appends a trailing backslash to it in place.
        /// </summary>
        private string strProjectPath;
        private bool bIsSFR = false;
        private bool bIsDR = false;
        /// <summary>
        /// Holds boxed UInt64 timestamps; the double-click handler sorts it ascending in place
        /// before building index paths, so its order changes.
        /// </summary>
        private ArrayList arraySelectedTimepoints = new ArrayList();
        public RestoreAction actionProg;
        public DispatcherTimer timerClock;
        //below is some interface important info needed for searching SFR
        public ArrayList aryFullPath = new ArrayList();
        public ArrayList aryIncPath = new ArrayList();

        /// <summary>
        /// One index path per selected timepoint, earliest first; in DR mode the worker thread
        /// overwrites its entries with the copy locations returned by the engine.
        /// </summary>
        public BOTEngineWrapper.SourceIndexPathArray_Interop arrayPath;
        public string strSIBPath = "";
        /// <summary>
        /// Shared by the UI thread, which fills the request before starting the worker, and the
        /// worker, which reads the engine's results from it.
        /// </summary>
        private BOTEngineWrapper.DR_SFR_Index_Info_Interop sfr_index_cs;
        public ArrayList SelectedTimepointsList
        {
            get { return arraySelectedTimepoints; }
            set { arraySelectedTimepoints = value; }
        }
        public uint ProjectId
        {
            get { return nProjectId; }
            set { nProjectId = value; }
        }
     
        //the project path
        public string ProjectPath
        {
            get { return strProjectPath; }
            set { strProjectPath = value; }
        }
        public bool IsSFR
        {
            get { return bIsSFR; }
            set { bIsSFR = value; }
        }
        /// <summary>
        /// The setter touches controls created by InitializeComponent, so it can only run after
        /// construction; DR mode hides the category bar and moves the list and tip up into the
        /// freed space.
        /// </summary>
        public bool IsDR
        {
            get { return bIsDR; }
            set
            {
                bIsDR = value;
                if (bIsDR) //DR need hide category bar
                {
                    this.fileCategoryBar.Visibility = Visibility.Hidden;
                    this.tbHlinkCategory.Visibility = Visibility.Hidden;
                    this.lstFilesAndFolders.Margin = new Thickness(30, 33, 26, 41);
                    txtTip.Margin = new Thickness(38, 137.724, 27, 157);
                }
                else
                {
                    this.fileCategoryBar.Visibility = Visibility.Visible;
                    this.tbHlinkCategory.Visibility = Visibility.Visible;
                    this.lstFilesAndFolders.Margin = new Thickness(30, 165, 26, 41);
                    txtTip.Margin = new Thickness(38, 207.362, 27, 87.362);
                }
            }
        }

        
        /// <summary>
        /// InitializeComponent must run before the category bar is used; the RestoreAction built
        /// from the same parent window later installs engine callbacks and shows DR errors.
        /// </summary>
        public PgFR_4Content(Window callerWindow)
        {
            this.parentWindow = callerWindow;
            InitializeComponent();
            this.fileCategoryBar.IsEnabled = true;

            actionProg = new RestoreAction(this.parentWindow);
            
        }

        /// <summary>
        /// With no shared tree nothing can be selected, so leftover rows are cleared.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (SFRViewModel.root == null)
            {
                this.lstFilesAndFolders.Items.Clear();
            }
        }

        /// <summary>
        /// Example: with categories "X" and rows "C:\a" and "C:\b" the result is "X;C:\a;C:\b;",
        /// each row followed by a separator.
        /// </summary>
        public override string GetStepDetail()
        {
            //get filecategory
            string strContent = "";
            for(int i = 0; i < lstFilesAndFolders.Items.Count; i++)
            {
                strContent += lstFilesAndFolders.Items[i];
                strContent += ";";
            }

            return this.fileCategoryBar.GetUserChoiceCategorys() + ";" + strContent;

        }

        public UInt64 GetFileCategoriesBits()
        {
            return fileCategoryBar.GetUserChoiceCategorysBits();
        }

        public string GetFileCategories()
        {
            return fileCategoryBar.GetUserChoiceCategorys();
        }

        /// <summary>
        /// Enables or disables categories from the bits first, then marks the same bits as chosen.
        /// </summary>
        public void InitCategories(ulong categoryBits)
        {
            this.fileCategoryBar.EnabledDisableCategories(categoryBits);
            this.fileCategoryBar.SetUserChoiceCategorysBits(categoryBits);

        }


        /// <summary>
        /// Example: with ProjectPath "D:\Backup" the result is "D:\Backup\RBackupSets\&lt;set
        /// name&gt;\Backup Set &lt;time stamp&gt;", where the set name comes from the project
        /// manager for this id and timestamp.
        /// </summary>
        string MakeProjectPath(UInt64 timeStamp)
        {

            if (!ProjectPath.EndsWith("\\"))
            {
                ProjectPath += "\\";
            }

            //try to get current project's name
            BOTEngineWrapper.ProjectFolderInfo_Interop pfi = new BOTEngineWrapper.ProjectFolderInfo_Interop();
            ProjectManager.TheOnlyManager.QueryProjectFolderInfo(nProjectId, timeStamp, ref pfi);
            
            //compose project path
            return ProjectPath + "RBackupSets" + "\\" + pfi.name + "\\" + "Backup Set " + Utils.GetTimeStampWithoutTimeSpace((Int64)timeStamp);
        }

        /// <summary>
        /// Removes entries covered by another entry. A backslash is appended to both before
        /// comparing so "C:\ab" is not treated as under "C:\a". Example: "C:\Docs" and
        /// "C:\Docs\a.txt" become "C:\Docs\" and "C:\Docs\a.txt\"; the second contains the first,
        /// so "C:\Docs\a.txt" is deleted. Equal entries drop the earlier one.
        /// </summary>
        void MergeList()
        {
            ArrayList delArray = new ArrayList();
            for (int i = 0; i < lstFilesAndFolders.Items.Count; i++)
            {
                string tmpA = lstFilesAndFolders.Items[i] as string;
                tmpA += "\\";
                // Only the first match for each entry is recorded before the inner loop stops.
                for (int j = i+1; j < lstFilesAndFolders.Items.Count; j++)
                {
                    string tmpB = lstFilesAndFolders.Items[j] as string;
                    tmpB += "\\";
                    if (tmpA == tmpB)
                    {
                        delArray.Add(lstFilesAndFolders.Items[i]);
                        break;
                    }
                    else if (tmpA.Contains(tmpB))
                    {
                        //remove a
                        delArray.Add(lstFilesAndFolders.Items[i]);
                        break;
                    }
                    else if(tmpB.Contains(tmpA))
                    {
                        //remove b
                        delArray.Add(lstFilesAndFolders.Items[j]);
                        break;    
                    }    
                }
                
            }

            // Removals wait until both loops finish so the indexes used during the scan stay
            // valid.
            foreach(object obj in delArray)
            {
                lstFilesAndFolders.Items.Remove(obj);
            }

                
                
        }

        //go to the corresponding help page
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            string strTarget = "";

            // Only the category link has a help target; any other sender opens help with an empty
            // target.
            if (sender == hlink_Category)
            {
                strTarget = App.config.kHelp_Category;
            }

            App.config.OpenHelp(strTarget);
        }

        #region Add File

        /// <summary>
        /// Must run on the UI thread since it opens a modal window and edits the list; both early
        /// exits re-enable the list that the double-click handler disabled.
        /// </summary>
        private void ShowSFRDialog()
        {
            SFR sfr = new SFR(arrayPath,bIsDR);


            if (!sfr.bIsOpened) //don't support
            {
                sfr.Close();

                this.lstFilesAndFolders.IsEnabled = true; //Restore the interface
                CommonDialog.ShowOKCancelDlg("", (String)TryFindResource("strInsertCD"), false);
                return;
            }
            else if (sfr.bDataDamaged) //data damaged
            {
                sfr.Close();
                this.lstFilesAndFolders.IsEnabled = true; //Restore the interface
                CommonDialog.ShowOKCancelDlg("", (String)TryFindResource("strBOTError_READING_FROM_SOURCE"), false);
                return;
            }

            sfr.ProjectPath = ProjectPath;
            sfr.SelectedTimepointsList = SelectedTimepointsList;
            sfr.ProjectId = ProjectId;
            ArrayList ary = null;

            sfr.ShowInTaskbar = false;   //move dialog should not appear in taskbar
            sfr.Owner = parentWindow;
            // Modal; execution continues only after the user closes the dialog.
            bool? result = sfr.ShowDialog();

            if (null != result && (bool)result == true)
            {
                ary = new ArrayList();
                
                sfr.GetPath(ary);
                // More than 100 chosen paths are rejected with an error and the current list is
                // kept unchanged.
                if (ary.Count > 100)
                {
                    result = false;
                    ary.Clear();
                    ary = null;
                    CommonDialog.ShowErrorMessage((String)TryFindResource("strTooManyFilesFoldersSelected"),this.parentWindow);
                }
            }

            if (ary != null)
            {
                if (null != result && (bool)result == true)
                {
                    // An accepted selection replaces the list instead of adding to it; merging
                    // after each add keeps nested paths out.
                    this.lstFilesAndFolders.Items.Clear();
                    for (int i = 0; i < ary.Count; i++)
                    {
                        this.lstFilesAndFolders.Items.Add(ary[i]);
                        MergeList(); //merge the list
                    }
                    // In DR mode the file lists are rebuilt from the new rows using the index
                    // paths copied by the worker thread.
                    if (bIsDR) //get the full path
                    {
                        FillDRFullPath(ref arrayPath);
                     }
                }
            }

            RefreshStatus();

            this.lstFilesAndFolders.IsEnabled = true; //Restore the interface
        }

        /// <summary>
        /// Walks the index from each listed row using a stack: the last pushed path is searched
        /// next, so subfolders are explored depth first. A row that is a file is classified
        /// directly; a folder is enumerated with "\*", its file children are classified and its
        /// subfolders are pushed. Any exception shows the reading error and leaves the lists as far
        /// as they got.
        /// </summary>
        private void FillDRFullPath(ref BOTEngineWrapper.SourceIndexPathArray_Interop arrayPath)
        {
            try
            {
                BOTEngineWrapper.IndexReaderWrapper browser = new BOTEngineWrapper.IndexReaderWrapper();
                // A nonzero return stops here before the existing lists are cleared.
                int nRet = browser.Open(ref arrayPath, true);
                if (nRet != 0)
                    return;


                BOTEngineWrapper.BOT4_FindData_Interop lpFindFileDataW = new BOTEngineWrapper.BOT4_FindData_Interop();
                ArrayList searchFolder = new ArrayList();


                //add the items to the list
                aryFullPath.Clear();
                aryIncPath.Clear();

                foreach(string tmpStr in lstFilesAndFolders.Items)
                {
                    searchFolder.Add(tmpStr);
                }

                //find the searched folder
                while (searchFolder.Count > 0)
                {
                    string searching = (string)searchFolder[searchFolder.Count - 1];
                    searchFolder.RemoveAt(searchFolder.Count - 1);

                    IntPtr fileHandle = browser.FindFirstNode(searching, ref lpFindFileDataW);

                    // Paths the index cannot find are skipped.
                    if (fileHandle == IntPtr.Zero)
                        continue;


                    if ((lpFindFileDataW.nFileAttributes & (int)FileAttributeFlags.FILE_ATTRIBUTE_DIRECTORY) == 0) //this is the file not a folder
                    {
                        switch (lpFindFileDataW.componentNodeType)
                        {
                            case (int)BOTEngineWrapper.NavigateIndexNodeType.BOT4NIT_INCREMENTAL_FILE:
                                aryIncPath.Add(searching);
                                break;
                            case (int)BOTEngineWrapper.NavigateIndexNodeType.BOT4NIT_FULL_FILE:
                                aryFullPath.Add(searching);
                                break;
                            default:
                                break;
                        }
                        browser.FindNodeClose(fileHandle);
                    }
                    else
                    {
                        // The handle from looking up the folder itself is closed before a new
                        // search lists its children.
                        browser.FindNodeClose(fileHandle);

                        fileHandle = browser.FindFirstNode(searching + "\\*", ref lpFindFileDataW);

                        if (fileHandle == IntPtr.Zero)
                            continue;

                        do
                        {
                            switch (lpFindFileDataW.componentNodeType)
                            {
                                case (int)BOTEngineWrapper.NavigateIndexNodeType.BOT4NIT_INCREMENTAL_FILE:
                                    aryIncPath.Add(searching + "\\" + lpFindFileDataW.fileName);
                                    break;
                                case (int)BOTEngineWrapper.NavigateIndexNodeType.BOT4NIT_FULL_FILE:
                                    aryFullPath.Add(searching + "\\" + lpFindFileDataW.fileName);
                                    break;
                                // Only folder nodes carrying the directory attribute are pushed
                                // for a later search; other node types are ignored.
                                case (int)BOTEngineWrapper.NavigateIndexNodeType.BOT4NIT_FOLDER:
                                    if ((lpFindFileDataW.nFileAttributes & (int)FileAttributeFlags.FILE_ATTRIBUTE_DIRECTORY) != 0)
                                    {
                                        searchFolder.Add(searching + "\\" + lpFindFileDataW.fileName);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        while (browser.FindNextNode(fileHandle, ref lpFindFileDataW));
                        browser.FindNodeClose(fileHandle);
                    }
                }


            }
            catch (System.Exception)
            {
                CommonDialog.ShowOKCancelDlg("", (String)TryFindResource("strBOTError_READING_FROM_SOURCE"), false);
            }

        }

        /// <summary>
        /// Runs on a worker thread started by the double-click handler. The engine fills newPath
        /// and newPathInc, which replace the entries of arrayPath so later browsing reads the
        /// copied indexes; this copy happens before the error check. Example: with three
        /// timepoints, newPath goes to entry 0 and the two incremental paths to entries 1 and 2.
        /// </summary>
        void GetDRSFRIndexPathThread()
        {
            BOTError err = Engine.TheOnly.GetDRSFRIndexPath(ref sfr_index_cs);

            arrayPath.sourceIndexPathArray[0] = sfr_index_cs.newPath;
            strSIBPath = sfr_index_cs.newPath;
            if(sfr_index_cs.newPathInc != null)
            {
               for (int i = 0; i < sfr_index_cs.newPathInc.Length; i++)
               {
                   arrayPath.sourceIndexPathArray[i + 1] = sfr_index_cs.newPathInc[i];
               }
            }
            
            // On an engine error the message is shown and the list is re-enabled through the UI
            // dispatcher.
            if (err != BOTError.BOTError_Success)
            {
                    actionProg.errorInfo.nErrNum =(int)err;
                    actionProg.errorInfo.strkey = ErrorArray.TheOnly.GetResourceKey(( BOTError)actionProg.errorInfo.nErrNum);
                    actionProg.ShowErrorMessage((BOTError)actionProg.errorInfo.nErrNum); 
                    Application.Current.Dispatcher.Invoke(new System.Threading.ThreadStart(() => { this.EnablelstFilesAndFolders(); })); //Restore the interface
                    return;
            }
            
            if(sfr_index_cs.bRet)
            {
                // The dialog touches UI objects, so from the worker thread it is marshalled to the
                // application dispatcher.
                if (System.Windows.Threading.Dispatcher.CurrentDispatcher.Thread != Application.Current.Dispatcher.Thread)
                {
                    Application.Current.Dispatcher.Invoke(new System.Threading.ThreadStart(() => { this.ShowSFRDialog(); }));
                }
                else
                {
                    this.ShowSFRDialog(); 
                }
            }
            else
            {
                // The cancel message is skipped when the user already cancelled the disc span or
                // the action.
                if (!actionProg.discSpan.isCancel && !actionProg.isCancel )
                {
                    actionProg.errorInfo.nErrNum = (int)BOTError.BOTError_RestoreCanceled;
                    actionProg.errorInfo.strkey = ErrorArray.TheOnly.GetResourceKey((BOTError)actionProg.errorInfo.nErrNum);
                    actionProg.ShowErrorMessage((BOTError)actionProg.errorInfo.nErrNum);
                }
                if (System.Windows.Threading.Dispatcher.CurrentDispatcher.Thread != Application.Current.Dispatcher.Thread)
                {
                    Application.Current.Dispatcher.Invoke(new System.Threading.ThreadStart(() => { this.EnablelstFilesAndFolders(); }));
                }
                else
                {
                    this.EnablelstFilesAndFolders();
                }
            }  
        }

        private void EnablelstFilesAndFolders()
        {
            this.lstFilesAndFolders.IsEnabled = true; //Restore the interface
        }

        /// <summary>
        /// Exchange sort, ascending and in place, comparing each slot with every later one.
        /// Example: [30, 10, 20] becomes [10, 30, 20] after the first pass and [10, 20, 30] after
        /// the second. Elements must be boxed UInt64 or the casts throw.
        /// </summary>
        private void SortTimepoints(ref ArrayList TimePoints)
        {
            for (int i = 0; i < TimePoints.Count; i++)
            {
                for (int j = i+1; j < TimePoints.Count; j++)
                {
                    if ( (UInt64)TimePoints[i] > (UInt64)TimePoints[j])
                    {
                        UInt64 temp = (UInt64)TimePoints[i];
                        TimePoints[i] = TimePoints[j];
                        TimePoints[j] = temp;
                    }
                }
            }
        }

        /// <summary>
        /// The list stays disabled until the dialog closes or an error path re-enables it.
        /// </summary>
        private void lstFilesAndFolders_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            //Disable control when rebuild index
            this.lstFilesAndFolders.IsEnabled = false;

            // Sorting puts the earliest timepoint first; entry 0 of arrayPath is then treated as
            // the base index and the rest as incremental ones.
            SortTimepoints(ref arraySelectedTimepoints);

            arrayPath = new BOTEngineWrapper.SourceIndexPathArray_Interop();
            arrayPath.sourceIndexPathArray = new string[this.SelectedTimepointsList.Count];
            arrayPath.arraySize = (UInt32)this.SelectedTimepointsList.Count;
            for (int i = 0; i < this.SelectedTimepointsList.Count; i++)
            {
                UInt64 timeStamp = (UInt64)this.SelectedTimepointsList[i];
                arrayPath.sourceIndexPathArray[i] = MakeProjectPath(timeStamp);
            }


            if (bIsDR) //Disaster Recovery
            {
                //install call back function
                actionProg.SetUpEngineCallBack();
                sfr_index_cs = new BOTEngineWrapper.DR_SFR_Index_Info_Interop();
                // Reads the first timepoint, so DR mode needs at least one selected timepoint.
                sfr_index_cs.backup_time = (ulong)this.SelectedTimepointsList[0];
                // Copies go under the TEMP folder: the base index to TEMP itself and each
                // incremental index to TEMP\DR_INC_SFR\ plus the last part of its path. Example:
                // "...\Backup Set 2" maps to "<TEMP>\DR_INC_SFR\Backup Set 2".
                string path = Environment.GetEnvironmentVariable("TEMP");
                sfr_index_cs.indexPath = arrayPath.sourceIndexPathArray[0];
                sfr_index_cs.newPath = path;
                sfr_index_cs.is_incremental = false;
                if (arrayPath.sourceIndexPathArray.Length > 1) //has incremental 
                {
                    sfr_index_cs.is_incremental = true;
                    sfr_index_cs.indexPathInc = new string[arrayPath.sourceIndexPathArray.Length - 1];
                    sfr_index_cs.newPathInc = new string[arrayPath.sourceIndexPathArray.Length - 1];
                    sfr_index_cs.inc_count = arrayPath.sourceIndexPathArray.Length - 1;
                    for(int i = 1;i < arrayPath.sourceIndexPathArray.Length; i++)
                    {
                        string[] pathParts = arrayPath.sourceIndexPathArray[i].Split('\\');
                        sfr_index_cs.indexPathInc[i-1] = arrayPath.sourceIndexPathArray[i];
                        sfr_index_cs.newPathInc[i - 1] = path + "\\DR_INC_SFR\\" + pathParts[pathParts.Length - 1] ;
                    }
                }
                // The engine call runs off the UI thread, and that thread itself goes on to the
                // dialog or to an error message.
                Thread work = new Thread(new ThreadStart(this.GetDRSFRIndexPathThread));
                work.Start();
            }
            else
            {
                // Outside DR mode the dialog opens directly on the uncopied index paths.
                ShowSFRDialog();
            }
        }



        #endregion Add File


        /// <summary>
        /// The tip shows only for an empty list, and the delete button is enabled only while rows
        /// are selected; nothing changes while the list control is null.
        /// </summary>
        private void RefreshStatus()
        {
            if (lstFilesAndFolders != null)
            {
                if (lstFilesAndFolders.Items.Count == 0) //No item
                {
                    this.btnDeleteSFRItem.IsEnabled = false;
                    this.txtTip.Visibility = Visibility.Visible;
                    return; //when no item,the other button state will not change 
                }
                if (lstFilesAndFolders.SelectedItems.Count == 0)
                {
                    btnDeleteSFRItem.IsEnabled = false;
                }
                else
                {
                    btnDeleteSFRItem.IsEnabled = true;
                }
                this.txtTip.Visibility = Visibility.Hidden;
            }


        }

        #region sfr operation

        private void btnDeleteSFRItem_Click(object sender, RoutedEventArgs e)
        {
            if (lstFilesAndFolders != null)
            {
                // Each removal shrinks the selection, so the first selected row is taken until
                // none remain.
                while(lstFilesAndFolders.SelectedItems.Count > 0)
                {
                    string tmpStr = lstFilesAndFolders.SelectedItems[0] as string;
                    // The row is unchecked in the shared tree before it leaves the list, so the
                    // tree and the list agree.
                    DeleteItemFromViewModel(tmpStr);
                    lstFilesAndFolders.Items.Remove(lstFilesAndFolders.SelectedItems[0]);
                }
                // A disk-backup set's file lists are refilled from the remaining rows, as
                // ShowSFRDialog does, so removed files are not restored.
                if (bIsDR)
                {
                    FillDRFullPath(ref arrayPath);
                }

                RefreshStatus();
            }
        }

        private void lstFilesAndFolders_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            RefreshStatus();
        }

        /// <summary>
        /// Splits the path on backslashes and walks the tree: part 0 is skipped, step 1 moves to
        /// the root, and each later part moves to the child with that name. Example:
        /// "C:\Docs\a.txt" starts at the root and looks there for a child named "a.txt". If a part
        /// matches no child, the node reached so far is kept.
        /// </summary>
        private void DeleteItemFromViewModel(string strPath)
        {
            SFRViewModel node = null;
            string[] strPathParts = strPath.Split('\\');
            for (int i = 1; i < strPathParts.Length; i++)
            {
                if (node == null) //root
                {
                    node = SFRViewModel.root;
                }
                else
                {
                    foreach (SFRViewModel each in node.Children)
                    {
                        if (each.Name == strPathParts[i]) //found
                        {
                            node = each;
                            break;
                        }
                    }
                }
            }
            // A failed reopen of the index drops the tree while the listed paths stay.
            if (node != null)
                node.IsChecked = false;
        }

        #endregion sfr operation

    }
}
