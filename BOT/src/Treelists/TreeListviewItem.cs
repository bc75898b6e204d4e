/*
 * Tree view item that knows its depth in the tree and creates child containers of its own type, so
 * every nested item can work out its depth the same way.
 */
using System.Windows.Controls;
using System.Windows;

namespace Treelists {
    public class TreeListViewItem : TreeViewItem {
        static TreeListViewItem () {
            DefaultStyleKeyProperty.OverrideMetadata (typeof (TreeListViewItem),
                new FrameworkPropertyMetadata (typeof (TreeListViewItem)));
        }
        /// <summary>
        /// Computed on first read from the parent item container and cached: a top-level item is 0,
        /// its child is 1, and so on; a _level of -1 means not yet computed.
        /// </summary>
        public int Level {
            get {
                if (_level == -1) {
                    TreeListViewItem parent =
                        ItemsControl.ItemsControlFromItemContainer (this) as TreeListViewItem;
                    _level = (parent != null) ? parent.Level + 1 : 0;
                }
                return _level;
            }
        }
        protected override DependencyObject GetContainerForItemOverride () {
            return new TreeListViewItem ();
        }
        protected override bool IsItemItsOwnContainerOverride (object item) {
            return item is TreeListViewItem;
        }
        int _level = -1;


    }
}
