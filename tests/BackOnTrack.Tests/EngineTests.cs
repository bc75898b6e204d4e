using System.IO;
using BOT;
using BOTEngineWrapper;
using Xunit;

namespace BackOnTrack.Tests
{
    // Calls that reach the engine (its stand-in here) without the service check: the action after
    // a backup, and the passwords the wizard stores.
    public class EngineTests
    {
        static EngineTests()
        {
            // MainWindow connects through InitEngine, which then checks the service through
            // IsServerOK; that getter names WPF's Application, which Mono can't load, so its
            // failure is let pass once the connection stands.
            try
            {
                Engine.TheOnly.InitEngine(true);
            }
            catch (FileNotFoundException)
            {
            }
        }

        [Fact]
        public void ThePostActionAfterABackupGoesToTheEngineAsChosen()
        {
            ProjectManager.TheOnlyManager.ShutDownPC(ShutdownPCType.RebootPC);
            Assert.Equal("ShutdownComputer " + (uint)ShutdownPCType.RebootPC, CallerWrapper.Requests[CallerWrapper.Requests.Count - 1]);

            ProjectManager.TheOnlyManager.ShutDownPC(ShutdownPCType.SleepComputer);
            Assert.Equal("SleepComputer", CallerWrapper.Requests[CallerWrapper.Requests.Count - 1]);
        }

        [Fact]
        public void ANetworkPasswordIsStoredEncryptedAndReadBackWhileABackupPasswordIsOnlyHashed()
        {
            string stored = Engine.TheOnly.EncryptStringByKey("s3cret");
            Assert.NotEqual("s3cret", stored);
            Assert.Equal("s3cret", Engine.TheOnly.DecryptStringByKey(stored));

            Assert.Equal(Engine.TheOnly.EncryptString("s3cret"), Engine.TheOnly.EncryptString("s3cret"));
            Assert.NotEqual("s3cret", Engine.TheOnly.EncryptString("s3cret"));
        }
    }
}
