/*
 * Adds a TreeView extension method that sets IsExpanded on nested items. It walks each container's
 * Items recursively, depth first, from the tree down.
 */
using System.Windows.Controls;

namespace BOT
{
    public static class ExtensionMethods
    {
        public static void ExpandAll(this TreeView treeView)
        {
            ExpandInternal(treeView);
        }

        private static void ExpandInternal(ItemsControl targetItemContainer)
        {
            if (targetItemContainer == null)
            {
                return;
            }

            if (targetItemContainer.Items == null)
            {
                return;
            }

            // Go through each child item container, 
            // and expand it and expand it's own children
            for (int i = 0; i < targetItemContainer.Items.Count; i++)
            {
                // Only entries held directly as TreeViewItem objects that have children are
                // expanded. For any other entry the cast gives null, so that entry and everything
                // below it are skipped, as are leaf items.
                var item = targetItemContainer.Items[i] as TreeViewItem;
                if (item != null && item.HasItems)
                {
                    item.IsExpanded = true;
                    ExpandInternal(item);
                }
            }
        }
    }
}
