/*
 * Models the restore page's folder tree as nodes that load their contents on demand from a shared
 * index reader and keep three-state check boxes consistent. The static root must be built with its
 * children, and indexWrapper assigned, before CreateData links the parent pointers and hands the
 * root to the view. Expanding a node queries the index for each child that has no children yet, so
 * the tree is filled one level below what is shown, and then sorts those children with folders
 * first. Checking a node pushes the value down to its descendants and recomputes each ancestor
 * from its children, raising PropertyChanged as values change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BOT
{
    /// <summary>
    /// 恢复页TreeView的View-Module
    /// </summary>
    public class SFRViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 0 for a directory and 1 for anything else, set when the node is loaded from the index;
        /// used only for ordering siblings.
        /// </summary>
        private int folderType;
        /// <summary>
        /// Parent link used by MakePath and by upward check propagation; null on the root.
        /// </summary>
        public SFRViewModel _parent;
        /// <summary>
        /// 初始化根节点并返回包含根节点的列表
        /// </summary>
        /// <returns>恢复数据</returns>
        public static System.Collections.Generic.List<SFRViewModel> CreateData()
        {
            // Parent links must be set before any expansion, because MakePath and check-state
            // propagation both walk up through _parent.
            root.Initialize();
            return new System.Collections.Generic.List<SFRViewModel> { root };
        }
        /// <summary>
        /// 获取首次恢复后的恢复数据
        /// </summary>
        public static BOTEngineWrapper.IndexReaderWrapper indexWrapper;
        /// <summary>
        /// 恢复页的根文件夹
        /// </summary>
        public static SFRViewModel root;

        private System.Nullable<bool> _isChecked = false;
        private System.Nullable<bool> _isExpanded = false;


        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">volume ID</param>
        public SFRViewModel(string name)
        {
            Name = name;
            Children = new System.Collections.Generic.List<SFRViewModel>();
            
        }
        /// <summary>
        /// 初始化树形结构，为各子节点设置父节点
        /// </summary>
        private void Initialize()
        {
            // Recurses only through children present at this point; nodes added later by
            // IsExpanded set their own _parent.
            foreach (SFRViewModel child in Children)
            {
                child._parent = this;
                child.Initialize();
            }
        }
        /// <summary>
        /// 构建用于IndexReader查找当前树节点子节点的路径
        /// </summary>
        /// <param name="item">当前树节点</param>
        /// <returns>返回当前树节点的查找路径</returns>
        private string MakePath(SFRViewModel item)
        {
            // Names are joined from the node up to the root, so a child named Users under a root
            // named C gives \C\Users\*; a null item gives \* alone.
            string path = "";
            if (item == null)
                return "\\*";
            SFRViewModel node = item;
            do
            {
                path = "\\" + node.Name + path;
                node = node._parent;
            } while (node != null);
            path += "\\*";
            return path;
        }
        /// <summary>
        /// 展开树节点及相关操作
        /// </summary>
        public System.Nullable<bool> IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                // Loading runs on every change, collapse as well as expand. Children that already
                // have entries are skipped, while children whose query found nothing are queried
                // again next time.
                if (value != _isExpanded)
                {
                    _isExpanded = value;
                    OnPropertyChanged("IsExpanded");
                    for (int i = 0; i < Children.Count; i++)
                    {
                        // Only children with no entries are queried, which fills one level ahead
                        // so each shown child can show whether it has content.
                        if (Children[i].Children.Count <= 0)
                        {

                            BOTEngineWrapper.BOT4_FindData_Interop findData = new BOTEngineWrapper.BOT4_FindData_Interop();
                            string findPath = MakePath(Children[i]);
                            IntPtr h = indexWrapper.FindFirstNode(findPath, ref findData);
                            // A zero handle means the query found nothing, so there is no handle
                            // to close.
                            if (h == IntPtr.Zero)
                                continue;
                            do
                            {
  
                                SFRViewModel newFolder = new SFRViewModel(findData.fileName);

                                // Entries named System Volume Information, in any case, are left
                                // out of the tree.
                                if (0 != string.Compare(findData.fileName, "System Volume Information", true))
                                {
                                    newFolder.folderType = ((findData.nFileAttributes & (uint)System.IO.FileAttributes.Directory) != 0 ? 0 : 1);
                                    newFolder._parent = Children[i];
                                    Children[i].Children.Add(newFolder);

                                    // A new entry under a checked folder starts checked. Setting
                                    // it also re-verifies the folder, whose state stays true
                                    // because all its entries so far are checked.
                                    if (Children[i].IsChecked == true)
                                        newFolder.IsChecked = true;
                                }

                            } while (indexWrapper.FindNextNode(h, ref findData));
                            indexWrapper.FindNodeClose(h);
                        }

                        Children[i].Children.Sort((SFRViewModel obj1, SFRViewModel obj2) =>
                        {
                            return Comparer<int>.Default.Compare(obj1.folderType, obj2.folderType);
                        });

                        // Final order is folders before files, then by name with the default
                        // string comparer; for example folder B, file A, folder A becomes folder
                        // A, folder B, file A.
                        Children[i].Children.Sort((SFRViewModel obj1, SFRViewModel obj2) =>
                                    {

                                        if (obj1.folderType != obj2.folderType)
                                        {
                                            return Comparer<int>.Default.Compare(obj1.folderType, obj2.folderType);

                                        }
                                        else
                                        {

                                            return Comparer<string>.Default.Compare(obj1.Name, obj2.Name);
                                        }
                                    });

                    }
                }
            }
        }
        /// <summary>
        /// 当前树节点的子节点集合
        /// </summary>
        public System.Collections.Generic.List<SFRViewModel> Children { get; private set; }
        /// <summary>
        /// 当前树节点是否被初次选择
        /// </summary>
        public bool IsInitiallySelected { get; private set; }
        /// <summary>
        /// 当前树节点是后被初次展开
        /// </summary>
        public bool IsInitiallyExpanded { get; private set; }
        /// <summary>
        /// 返回树节点名
        /// </summary>
        public string Name { get; private set; }



        /// <summary>
        /// 获取或设置当前树节点CheckBox是否被选择，如果值为true，当前树节点及其子节点的所有CheckBox被选择；
        /// 如果值为fase，当前树节点及其子节点的所有CheckBox不被选择；如果值为null，当前树节点及其子节点CheckBox的被选择状态不确定
        /// </summary>
        public System.Nullable<bool> IsChecked
        {
            get { return _isChecked; }
            // Setting from outside updates both descendants and ancestors.
            set { this.SetIsChecked(value, true, true); }
        }
        /// <summary>
        /// 设置当前树节点CheckBox是否被选择，如果值为true，当前树节点及其子节点的所有CheckBox被选择；
        /// 如果值为fase，当前树节点及其子节点的所有CheckBox不被选择；如果值为null，当前树节点及其子节点CheckBox的被选择状态不确定
        /// </summary>
        /// <param name="value">是或否被选择</param>
        /// <param name="updateChildren">是否更新子节点</param>
        /// <param name="updateParent">是否更新父节点</param>
        private void SetIsChecked(System.Nullable<bool> value, bool updateChildren, bool updateParent)
        {
            // Returning early on an unchanged value stops the recursion in both directions and
            // avoids duplicate notifications.
            if (value == _isChecked)
                return;

            _isChecked = value;

            // A null (indeterminate) value is never pushed down, so children keep their own
            // states. Children are updated without notifying their parent, and this node
            // re-verifies its own parent once afterwards.
            if (updateChildren && _isChecked.HasValue)
                this.Children.ForEach(c => c.SetIsChecked(_isChecked, true, false));

            if (updateParent && _parent != null)
                _parent.VerifyCheckState();

            this.OnPropertyChanged("IsChecked");
        }
        /// <summary>
        /// 设置树节点CheckBox的状态,如果值为true，当前树节点及其子节点的所有CheckBox被选择；
        /// 如果值为fase，当前树节点及其子节点的所有CheckBox不被选择；如果值为null，当前树节点及其子节点CheckBox的被选择状态不确定
        /// </summary>
        private void VerifyCheckState()
        {
            // The result is the children's shared state if all of them agree, otherwise null; for
            // example children true, true, false give null, while true, true give true.
            System.Nullable<bool> commonState = null;
            for (int i = 0; i < Children.Count; ++i)
            {

                System.Nullable<bool> state = Children[i].IsChecked;
                if (i == 0)
                    commonState = state;
                else if (commonState != state)
                {
                    commonState = null;
                    break;
                }
            }
            // Passing updateParent as true lets the recomputed state climb toward the root,
            // stopping at the first node whose state does not change.
            this.SetIsChecked(commonState, false, true);
        }
        /// <summary>
        /// 更新要显示在界面的数据
        /// </summary>
        /// <param name="prop">要更新的数据名</param>
        #region INotifyPropertyChanged Members
        private void OnPropertyChanged(string prop)
        {
            // Raised after propagation, so listeners see the node and its descendants already
            // updated.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        #endregion
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
