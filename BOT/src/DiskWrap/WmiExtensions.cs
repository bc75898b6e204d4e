using System.Management;

namespace DiskWrap
{
    public static class WmiExtensions
    {
        /// <summary>
        /// Returns the first result of the query, or null when it finds nothing. The searcher and
        /// its results are disposed.
        /// </summary>
        public static ManagementObject First(this ManagementObjectSearcher searcher)
        {
            ManagementObject cur = null;
            using (searcher)
            using (ManagementObjectCollection results = searcher.Get())
            foreach (ManagementObject mo in results)
            {
                cur = mo;
                break;
            }
            return cur;
        }
    }
}
