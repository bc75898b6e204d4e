using System.Management;

namespace DiskWrap
{
    public static class WmiExtensions
    {
        /// <summary>
        /// Returns the first result of the query, or null when it finds nothing.
        /// </summary>
        public static ManagementObject First(this ManagementObjectSearcher searcher)
        {
            ManagementObject cur = null;
            foreach (ManagementObject mo in searcher.Get())
            {
                cur = mo;
                break;
            }
            return cur;
        }
    }
}
