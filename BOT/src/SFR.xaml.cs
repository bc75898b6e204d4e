/*
 * A WPF dialog that opens one or more source index paths through a single shared index reader and
 * lists their contents as a tree of SFRViewModel nodes. Each constructor first creates the reader
 * if needed, then opens the paths, then reads the top two levels into SFRViewModel.root, and
 * records the outcome in bIsOpened and bDataDamaged for the caller. GetPath(ArrayList) later turns
 * the tri-state check marks into a list of paths. Closing asks for confirmation unless the Open
 * button set DialogResult.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using BOTEngineWrapper;


namespace BOT
{
    public partial class SFR : Window
    {
        public ArrayList SelectedTimepointsList
        {
            get
            {
                return arraySelectedTimepoints;
            }
            set
            {
                arraySelectedTimepoints = value;
            }
        }

        public UInt32 ProjectId
        {
            get
            {
                return nProjectId;
            }
            set
            {
                nProjectId = value;
            }
        }

        public string ProjectPath
        {
            get
            {
                return projectPath;
            }
            set
            {
                projectPath = value;
            }
        }

        public bool IsDR
        {
            get
            {
                return bIsDR;
            }
            set
            {
                bIsDR = value;
            }
        }

        /// <summary>
        /// Number of levels RefreshIndex reads: a node is listed only while its parent has fewer
        /// than this many ancestors-or-self, so with 2 the root level and its children are loaded.
        /// </summary>
        const int LOAD_DEPTH = 2;
        static public TreeViewItem root = new TreeViewItem();
        ArrayList arraySelectedTimepoints = new ArrayList();
        UInt32 nProjectId;
        string projectPath;
        Boolean bIsDR;

        /// <summary>
        /// Together with bDataDamaged this gives three outcomes: opened and readable, opened but
        /// the tree could not be built, or not opened.
        /// </summary>
        public bool bIsOpened;
        public bool bDataDamaged;

        public SFR(UInt32 projectId, string projectPath, ArrayList selectedTimepoints)
        {
            // Open builds the index paths from these, so they are set before it runs.
            nProjectId = projectId;
            this.projectPath = projectPath;
            arraySelectedTimepoints = selectedTimepoints;

            // Short-circuit order matters: Open is only attempted once the shared reader exists,
            // and RefreshIndex only once Open returned zero.
            if (InitIndexReader() && Open())
            {
                if (RefreshIndex())
                {
                    bIsOpened = true;
                    bDataDamaged = false;


                    // The window's controls are created only on this path, so the dialog is usable
                    // only when bIsOpened is true and bDataDamaged is false.
                    InitializeComponent();
                }
                else
                {
                    bIsOpened = true;
                    bDataDamaged = true;

                    // Clearing the shared root makes the next dialog rebuild the tree, because
                    // RefreshIndex skips reading whenever root is already set.
                    SFRViewModel.root = null;
                }
            }
            else
            {
                bIsOpened = false;
                bDataDamaged = false;

                SFRViewModel.root = null;
            }
        }

        public SFR(SourceIndexPathArray_Interop arrayPath, bool bIsDR)
        {
            this.IsDR = bIsDR;

            if (InitIndexReader() && Open(arrayPath))
            {
                if (RefreshIndex())
                {
                    bIsOpened = true;
                    bDataDamaged = false;

                    InitializeComponent();
                }
                else
                {
                    bIsOpened = true;
                    bDataDamaged = true;

                    SFRViewModel.root = null;
                }
            }
            else
            {
                // When nothing could be opened, only the first path decides the flags: an optical
                // path counts as not opened, any other path as opened but damaged.
                if (Utils.IsOpticalPath(arrayPath.sourceIndexPathArray[0]))
                {
                    bIsOpened = false;
                    bDataDamaged = false;
                }
                else
                {
                    bIsOpened = true;
                    bDataDamaged = true;
                }

                SFRViewModel.root = null;
            }
        }

        /// <summary>
        /// projectPath is concatenated without adding a separator, so it is expected to end with
        /// one; the folder name comes from the project manager for this project and time stamp.
        /// </summary>
        private string MakeProjectPath(UInt64 timeStamp)
        {
            ProjectFolderInfo_Interop info = new ProjectFolderInfo_Interop();
            ProjectManager.TheOnlyManager.QueryProjectFolderInfo(nProjectId, timeStamp, ref info);
            return projectPath + "RBackupSets\\" + info.name + "\\Backup Set " + Utils.GetTimeStampWithoutTimeSpace(
                (Int64)timeStamp);
        }
        /// <summary>
        /// Every element of SelectedTimepointsList is unboxed as UInt64, so an element of any other
        /// type throws InvalidCastException here.
        /// </summary>
        private bool Open()
        {
            SourceIndexPathArray_Interop arrayPath = new SourceIndexPathArray_Interop();
            arrayPath.sourceIndexPathArray = new string[SelectedTimepointsList.Count];
            arrayPath.arraySize = (UInt32)SelectedTimepointsList.Count;

            for (int i = 0; i < SelectedTimepointsList.Count; i++)
            {
                UInt64 timeStamp = (UInt64)SelectedTimepointsList[i];
                arrayPath.sourceIndexPathArray[i] = MakeProjectPath(timeStamp);
            }

            return Open(arrayPath);
        }

        private bool Open(SourceIndexPathArray_Interop arrayPath)
        {
            // The reader reports success as zero; any other code is treated as a failed open.
            int err = SFRViewModel.indexWrapper.Open(ref arrayPath, bIsDR);
            if (err != 0)
                return false;

            return true;
        }

        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window, and IsClose then lets it close without
            // asking.
            DialogResult = true;
        }

        /// <summary>
        /// Builds the path from the node up to the top, prefixing each header, then appends the
        /// wildcard; a null item yields just the wildcard at the top level.
        /// </summary>
        private string MakePath(TreeViewItem item)
        {
            string ret = "";

            if (item == null)
                return "\\*";

            TreeViewItem node = item;
            do
            {
                ret = "\\" + (node).Header + ret;
                node = node.Parent as TreeViewItem;

            } while (node != null);

            ret += "\\*";

            return ret;
        }

        public string GetPath()
        {
            string ret = MakePath(treeIndex.SelectedItem as TreeViewItem);
            // Drops the trailing two-character wildcard, so a node "A" under top node "R" gives
            // "\R\A".
            ret = ret.Substring(0, ret.Length - 2);

            return ret;
        }

        private string MakePath(SFRViewModel item)
        {
            string ret = "";

            if (item == null)
                return "\\*";

            SFRViewModel node = item;
            do
            {
                ret = "\\" + node.Name + ret;
                node = node._parent;
            } while (node != null);

            ret += "\\*";

            return ret;
        }

        /// <summary>
        /// Walks the tree with a stack: a checked node contributes its own path and its children
        /// are not visited, an unchecked node is skipped with its subtree, and a partly checked
        /// node (IsChecked null) has its children pushed instead.
        /// </summary>
        public void GetPath(ArrayList aryPath)
        {
            ArrayList stck = new ArrayList();

            stck.Add(SFRViewModel.root);
            while (stck.Count > 0)
            {
                SFRViewModel item = (SFRViewModel)stck[stck.Count - 1];
                stck.RemoveRange(stck.Count - 1, 1);

                string path;

                if (item.IsChecked == true)
                {
                    path = MakePath(item);
                    path = path.Substring(0, path.Length - 2);
                    aryPath.Add(path);
                }
                else if (item.IsChecked == false)
                {
                }
                else
                {
                    for (int i = 0; i < item.Children.Count; i++)
                    {
                        stck.Add(item.Children[i]);
                    }
                }
            }
        }

        private TreeViewItem GetParentItem(TreeViewItem item)
        {
            if (item == null)
                return null;

            return item.Parent as TreeViewItem;
        }

        /// <summary>
        /// Counts the node itself and every ancestor: null gives 0, the root gives 1, a child of
        /// the root gives 2.
        /// </summary>
        private int GetDepth(SFRViewModel parent)
        {
            int nDepth = 0;

            while (parent != null)
            {
                nDepth++;
                parent = parent._parent;
            }

            return nDepth;
        }

        /// <summary>
        /// Reads the tree only when no shared root exists yet. The stack starts with null, whose
        /// path is the top-level wildcard; each directory found is pushed and listed in turn while
        /// its depth is under LOAD_DEPTH.
        /// </summary>
        private bool RefreshIndex()
        {
            if (SFRViewModel.root == null)
            {
                BOT4_FindData_Interop findData = new BOT4_FindData_Interop();
                ArrayList stck = new ArrayList();

                stck.Add((SFRViewModel)null);
                while (stck.Count > 0)
                {
                    // Example: with the root "R" on the stack, the query is "\R\*" and its depth
                    // of 1 allows its entries to be read as children of R.
                    string path = MakePath((SFRViewModel)stck[stck.Count - 1]);

                    SFRViewModel myParent = (SFRViewModel)stck[stck.Count - 1];
                    stck.RemoveRange(stck.Count - 1, 1);

                    int nDepth = GetDepth(myParent);
                    if (nDepth < LOAD_DEPTH)
                    {

                        IntPtr ptr = SFRViewModel.indexWrapper.FindFirstNode(path, ref findData);

                        if (ptr == IntPtr.Zero)
                        {
                            // A node that cannot be listed fails the whole load, which the
                            // constructors report as damaged data.
                            return false;
                        }
                        else
                        {
                            do
                            {
                                SFRViewModel item = new SFRViewModel(findData.fileName);
                                if (myParent == null)
                                {
                                    item._parent = null;
                                    // Entries found at the top level all become the root in turn,
                                    // so the last one returned is kept.
                                    SFRViewModel.root = item;
                                }
                                else
                                {
                                    item._parent = myParent;
                                    myParent.Children.Add(item);
                                }

                                // Only directories are pushed, since only they can be listed
                                // further.
                                if ((findData.nFileAttributes & (uint)FileAttributeFlags.FILE_ATTRIBUTE_DIRECTORY) != 0)
                                {
                                    stck.Add(item);
                                }

                            } while (SFRViewModel.indexWrapper.FindNextNode(ptr, ref findData));

                            SFRViewModel.indexWrapper.FindNodeClose(ptr);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The reader is stored on SFRViewModel and shared by every dialog; it is created once, and
        /// a failure while constructing it is reported as false instead of propagating.
        /// </summary>
        private bool InitIndexReader()
        {
            try
            {
                if (SFRViewModel.indexWrapper == null)
                    SFRViewModel.indexWrapper = new BOTEngineWrapper.IndexReaderWrapper();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The tree control is filled from SFRViewModel.CreateData rather than from the nodes
            // built here directly.
            treeIndex.ItemsSource = SFRViewModel.CreateData();
        }

        private void TreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {
            SFRViewModel item = sender as SFRViewModel;

            if (item != null)
            {
                // Marking the event handled stops the routed Expanded event from bubbling on to
                // ancestor items; this only happens when the sender is an SFRViewModel.
                e.Handled = true;
            }
        }

        public bool IsClose()
        {
            if (this.DialogResult == true)
                return true;

            // Any answer other than an explicit Yes, including dismissing the prompt, keeps the
            // window open.
            System.Nullable<bool> button = CommonDialog.ShowYesNoDlg(
                "",
                (string)TryFindResource("strAskBakupSettingCanel"),
                false, this);

            if (button == true)
            {
                return true;
            }

            return false;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs for every close, including the one caused by the Cancel button, so cancelling
            // also asks for confirmation.
            e.Cancel = !IsClose();
        }



    }
}
