/*
 * Tree view that wraps every item in a TreeListViewItem, unless the item already is one, and
 * exposes a lazily created GridViewColumnCollection. The static constructor makes the control look
 * up its default style keyed by TreeListView rather than TreeView.
 */
using System.Windows;
using System.Windows.Controls;

namespace Treelists
{
    public class TreeListView : TreeView
    {
        static TreeListView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeListView), new FrameworkPropertyMetadata(typeof(TreeListView)));
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeListViewItem;
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
        }

        #region ColumnCollection

        private GridViewColumnCollection _columns;
        public GridViewColumnCollection Columns
        {
            get
            {
                // Created on first access and reused afterwards, so the property never returns
                // null.
                if (_columns == null)
                {
                    _columns = new GridViewColumnCollection();
                }
                return _columns;
            }
        }
        #endregion
    }
}
