/*
 * Passes this process's command-line arguments to an already running instance over .NET Remoting
 * IPC. The running instance calls OpenServerChannel to publish a remote object. A later instance
 * calls OpenClientChannel, which gets a proxy and sends its arguments. The server-side object then
 * moves the call onto the WPF UI thread and hands the arguments to App.ProcessCommandLine.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;
using System.Windows;
using System.Windows.Threading;

namespace BOT
{
    public class BoTInterProcessCommunication
    {
        private const string version = "1.0";

        private static string ServerChannel
        {
            get 
            {
                // The user name in the port name gives each Windows user a separate channel, so
                // instances run by different users do not reach each other.
                return String.Format("SonicBOT{0}Channel{1}", version, Environment.UserName);
            }
        }

        private static string ClientChannel
        {
            get
            {
                return String.Format("SonicBOT{0}Channel{1}Client", version, Environment.UserName);
            }
        }

        private static string ServerObjectUrl
        {
            get
            {
                return String.Format("ipc://{0}/SonicBOTRemoteObj", ServerChannel);
            }
        }

        public static void OpenServerChannel()
        {
            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            // The low filter level limits which types the binary formatter will deserialize from
            // incoming calls.
            serverProvider.TypeFilterLevel = TypeFilterLevel.Low;

            IDictionary properties = new Hashtable();
            properties["portName"] = ServerChannel;
            // Only the account running the server is allowed to connect to the channel.
            properties["authorizedGroup"] = WindowsIdentity.GetCurrent().Name;

            IpcChannel channel = new IpcChannel(properties, null, serverProvider);
            ChannelServices.RegisterChannel(channel, true);

            // SingleCall creates a new BoTRemoteObj for every incoming call, so no state is kept
            // between calls.
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(BoTRemoteObj), "SonicBOTRemoteObj", WellKnownObjectMode.SingleCall);
        }

        public static void OpenClientChannel()
        {
            try
            {
                IpcChannel channel = new IpcChannel(ClientChannel);
                ChannelServices.RegisterChannel(channel, true);

                BoTRemoteObj remoteObj = (BoTRemoteObj)Activator.GetObject(typeof(BoTRemoteObj), ServerObjectUrl);
                // Any exception from registration or from the remote call is caught below, and the
                // method returns normally.
                remoteObj.ProcessCommandLineArgs(Environment.GetCommandLineArgs());
            }
            catch (Exception e)
            {
                Exception inner = e.InnerException;
            }
        }
    }

    class BoTRemoteObj : MarshalByRefObject
    {
        private delegate void ProcessCommandLineArgsDelegate(string[] Args);

        public BoTRemoteObj()
        {
        }

        public void ProcessCommandLineArgs(string[] Args)
        {
            // Remoting calls arrive on a worker thread. The first pass re-invokes this method
            // synchronously through the application dispatcher, and the second pass, now on the UI
            // thread, falls through to App.ProcessCommandLine.
            if (Dispatcher.CurrentDispatcher.Thread != Application.Current.Dispatcher.Thread)
            {
                //Call Back BOT on the main thread.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ProcessCommandLineArgsDelegate(ProcessCommandLineArgs), Args);
                return;
            }

            //Process on the main thread.
            App.ProcessCommandLine(Args);
        }
    }
}
