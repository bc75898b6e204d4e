using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Interop;
using System.Windows;
using Microsoft.Win32;
 
using Valletra.WPF.Windows.Interop;


namespace BOT
{
    /// <summary>
    /// Class to hold details of a entry in the Runing Object .
    /// </summary>
    public class RunningObjectTableEntry : IDisposable
    {
        private int cookie;
        private IRunningObjectTable rot;
        private IMoniker monkey;

        // Private c'tor.  Use the public c'tor taking the object to register.
        private RunningObjectTableEntry() { }

        /// <summary>
        /// C'tor.  Inserts a managed object into the Running Object Table
        /// As the class the monkier is based on is a private class we just use a GUID and hope for the best,
        /// each instance will be unique anyway  as we only have one in the app. life time
        /// </summary>
        public RunningObjectTableEntry(object obj)
        {
            // The table pointer is released in Dispose or in the failure path below.
            int hr = Win32.GetRunningObjectTable(0, out rot);
            if (hr != Win32.S_OK)
                throw new COMException("Could not retreive running object table!", hr);

            // A fixed class moniker, so only one entry with this moniker should be registered at a
            // time.
            Guid s_guid = new Guid("331F1768-05A9-4ddd-B86E-DAE34DDC998A");
            hr = Win32.CreateClassMoniker(ref s_guid, out monkey);
            if (hr != Win32.S_OK)
            {
                // Releases the table before throwing, since Dispose is never called on a failed
                // constructor.
                Marshal.ReleaseComObject(rot);

                throw new COMException("Could not create moniker for CLSID/IID \"" +
                                       s_guid + "\"!", hr);
            }
            //Finally, regiseter the guid and obj passed in
            cookie = rot.Register(1, obj, monkey);
        }

        public void Dispose()
        {
            Marshal.ReleaseComObject(monkey);
            // Revoked before the table is released, since Revoke needs the live table.
            rot.Revoke(cookie);
            Marshal.ReleaseComObject(rot);
        } 
    }


    /// <summary>
    /// Class implementing the IQueryCancelAutoPlay interface
    /// </summary>
    [Guid("63DA3B72-E9C9-4d40-B7DA-DC537C4C5CC2")]
    [ComVisible(true)]
    public class DisableAutoplay : IQueryCancelAutoPlay, IDisposable
    {
        private RunningObjectTableEntry rotEntry;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public DisableAutoplay()
        {
            // Registering in the table is what lets the shell find this object and ask it about
            // autoplay.
            rotEntry = new RunningObjectTableEntry(this);
        }

        /// <summary>
        /// standard interface methdod for shell to call into.  This will get called before an
        /// Autpolay event occured on the computer
        /// </summary>
        /// <param name="pszPath"></param>
        /// <param name="dwContentType"></param>
        /// <param name="pszLabel"></param>
        /// <param name="dwSerialNumber"></param>
        /// <returns></returns>
        public Int32 AllowAutoPlay(string pszPath, int dwContentType, string pszLabel, int dwSerialNumber)
        {
            // returning S_OK indicates that the operation should be allowed
            // returning S_FALSE indicates that it should be cancelled
            // Must return S_OK/S_FALSE
            return Win32.S_FALSE;
        }


        /// <summary>
        /// Dispose the instance
        /// </summary>
        public void Dispose()
        {
            // Must be disposed when the tool stops, or the registration stays and autoplay remains
            // blocked.
            rotEntry.Dispose();
        }
    }
}
