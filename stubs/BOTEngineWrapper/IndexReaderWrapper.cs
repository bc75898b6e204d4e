// Stands in for the native backup engine service (its index reader): the backup sets it opens are
// folders holding the backed-up tree, so browsing the index lists those folders. The first set is
// the full backup; a file found in a later set comes from an incremental.
using System;
using System.Collections.Generic;
using System.IO;

namespace BOTEngineWrapper
{
    public class IndexReaderWrapper
    {
        List<string> sets = new List<string>();
        Dictionary<IntPtr, List<BOT4_FindData_Interop>> finds = new Dictionary<IntPtr, List<BOT4_FindData_Interop>>();
        int lastHandle = 0;

        public int Open(ref SourceIndexPathArray_Interop paths, bool isDR)
        {
            sets.Clear();
            for (int i = 0; i < paths.arraySize; i++)
            {
                if (!Directory.Exists(paths.sourceIndexPathArray[i]))
                {
                    sets.Clear();
                    return (int)BOT.BOTError.BOTError_BadIndex;
                }
                sets.Add(paths.sourceIndexPathArray[i]);
            }
            return 0;
        }

        // "\A\B\*" lists the entries under \A\B; "\A\B" gives the node \A\B itself.
        public IntPtr FindFirstNode(string path, ref BOT4_FindData_Interop data)
        {
            bool listChildren = path.EndsWith("*");
            string rel = (listChildren ? path.Substring(0, path.Length - 1) : path).Trim('\\').Replace('\\', Path.DirectorySeparatorChar);
            SortedDictionary<string, BOT4_FindData_Interop> nodes = new SortedDictionary<string, BOT4_FindData_Interop>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < sets.Count; i++)
            {
                string full = Path.Combine(sets[i], rel);
                if (!listChildren)
                {
                    if (rel.Length > 0 && (File.Exists(full) || Directory.Exists(full)))
                    {
                        AddNode(nodes, full, i);
                    }
                }
                else if (Directory.Exists(full))
                {
                    foreach (string entry in Directory.GetFileSystemEntries(full))
                    {
                        AddNode(nodes, entry, i);
                    }
                }
            }
            if (nodes.Count == 0)
            {
                return IntPtr.Zero;
            }
            IntPtr handle = new IntPtr(++lastHandle);
            finds[handle] = new List<BOT4_FindData_Interop>(nodes.Values);
            return FindNextNode(handle, ref data) ? handle : IntPtr.Zero;
        }

        public bool FindNextNode(IntPtr handle, ref BOT4_FindData_Interop data)
        {
            List<BOT4_FindData_Interop> left;
            if (!finds.TryGetValue(handle, out left) || left.Count == 0)
            {
                return false;
            }
            data = left[0];
            left.RemoveAt(0);
            return true;
        }

        public void FindNodeClose(IntPtr handle)
        {
            finds.Remove(handle);
        }

        static void AddNode(SortedDictionary<string, BOT4_FindData_Interop> nodes, string entry, int set)
        {
            BOT4_FindData_Interop node = new BOT4_FindData_Interop();
            node.fileName = Path.GetFileName(entry);
            node.nFileAttributes = (uint)File.GetAttributes(entry);
            if (Directory.Exists(entry))
            {
                node.componentNodeType = (int)NavigateIndexNodeType.BOT4NIT_FOLDER;
            }
            else
            {
                node.componentNodeType = (int)(set == 0 ? NavigateIndexNodeType.BOT4NIT_FULL_FILE : NavigateIndexNodeType.BOT4NIT_INCREMENTAL_FILE);
            }
            nodes[node.fileName] = node;
        }
    }
}
