using System;
using System.IO;
using System.Linq;
using BOT;
using BOTEngineWrapper;
using Xunit;

namespace BackOnTrack.Tests
{
    // Browsing a backup's contents: the tree of SFRViewModel items loads each level from the
    // index as it is expanded, and ticks follow the tree.
    public class BrowseBackupTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a fresh folder, since xUnit runs the constructor and Dispose
        /// around each test.
        /// </summary>
        private readonly string backupSet = Path.Combine(Path.GetTempPath(), "bot-set-" + Guid.NewGuid().ToString("N"));

        public BrowseBackupTests()
        {
            Directory.CreateDirectory(Path.Combine(backupSet, "PC", "Docs", "Work"));
            Directory.CreateDirectory(Path.Combine(backupSet, "PC", "Docs", "System Volume Information"));
            File.WriteAllText(Path.Combine(backupSet, "PC", "Docs", "a.txt"), "a");
            File.WriteAllText(Path.Combine(backupSet, "PC", "Docs", "Budget.xls"), "b");

            SFRViewModel.indexWrapper = new IndexReaderWrapper();
            SourceIndexPathArray_Interop paths = new SourceIndexPathArray_Interop();
            paths.sourceIndexPathArray = new string[] { backupSet };
            paths.arraySize = 1;
            Assert.Equal(0, SFRViewModel.indexWrapper.Open(ref paths, false));
        }

        public void Dispose()
        {
            Directory.Delete(backupSet, true);
        }

        [Fact]
        public void ExpandingLoadsFoldersBeforeFilesAndTicksFollowTheTree()
        {
            SFRViewModel.root = new SFRViewModel("PC");
            SFRViewModel docs = new SFRViewModel("Docs");
            SFRViewModel.root.Children.Add(docs);
            SFRViewModel.CreateData();
            SFRViewModel.root.IsChecked = true;

            SFRViewModel.root.IsExpanded = true;

            // Folders come before files, and files sort by name ignoring case. System Volume
            // Information is listed by the index but must be left out.
            Assert.Equal(new[] { "Work", "a.txt", "Budget.xls" }, docs.Children.Select(c => c.Name).ToArray());
            Assert.All(docs.Children, c => Assert.True(c.IsChecked));

            docs.Children[2].IsChecked = false;
            // Unticking one child leaves both Docs and the root at null, the mixed state.
            Assert.Null(docs.IsChecked);
            Assert.Null(SFRViewModel.root.IsChecked);
        }
    }
}
