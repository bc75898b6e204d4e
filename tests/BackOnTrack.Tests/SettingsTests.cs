/*
 * Round-trips the per-user settings kept through Utils. The values go to the real registry of the
 * user running the tests and are not restored afterwards. They outlive the run, and the
 * first-launch test leaves the already-run flag set.
 */
using System.IO;
using BOT;
using Xunit;

namespace BackOnTrack.Tests
{
    // What the program keeps per user in the registry: the first-launch flag and the one-click
    // project ids it clears, the boot-disc flag and the intro menu toggle.
    public class SettingsTests
    {
        [Fact]
        public void FinishingTheFirstLaunchForgetsTheOneClickProjects()
        {
            Utils.SetOneClickFilesProjectID(7);
            Utils.SetOneClickEntireComputerProjectID(8);
            Assert.Equal(7u, Utils.GetOneClickFilesProjectID());

            Utils.SetAlreadyRunFlag();

            Assert.False(Utils.IsFirstLaunch());
            // Once the already-run flag is set, the one-click ids read 2 and 1, not the 7 and 8
            // stored just before.
            Assert.Equal(2u, Utils.GetOneClickFilesProjectID());
            Assert.Equal(1u, Utils.GetOneClickEntireComputerProjectID());
        }

        [Fact]
        public void TheIntroMenuToggleIsKept()
        {
            Utils.SetShowCALTETIXIntroDialogFlag(false);
            Assert.False(Utils.GetShowCALTETIXIntroDialogFlag());
            // Setting the toggle back to true checks both directions, so a stored value, not a
            // default, decides the result.
            Utils.SetShowCALTETIXIntroDialogFlag(true);
            Assert.True(Utils.GetShowCALTETIXIntroDialogFlag());
        }

        [Fact]
        public void AMadeBootDiscAndTheDefaultDestinationAreRemembered()
        {
            Utils.SetAlreadyCreateBootDisk();
            Assert.True(Utils.GetAlreadyCreateBootDisk());

            Utils.SetDefaultDestination("E:\\");
            Assert.Equal("E:\\", Utils.GetDefaultDestination());
        }

        [Fact]
        public void AWritableFolderStaysWritableAcrossRepeatedChecks()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                // Six checks in a row, each with a trailing separator, must all pass, so no check
                // may leave behind anything that makes the next one fail.
                for (int i = 0; i < 6; i++)
                {
                    Assert.True(FileOperate.IsWritableDirectory(folder + Path.DirectorySeparatorChar));
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
