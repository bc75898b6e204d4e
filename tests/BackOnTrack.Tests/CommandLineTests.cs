/*
 * Checks CmdLineParser against the argument shapes App passes: switches led by - or / in any case,
 * an optional following value, quoted values, name=value pairs and bare values. The indexer gives
 * the list of values for a switch that was present, an empty list when it had no value, and null
 * when it was absent.
 */
using System.Collections;
using BOT;
using Xunit;

namespace BackOnTrack.Tests
{
    // The command-line job: App.ProcessCommandLine reads its switches through CmdLineParser.
    public class CommandLineTests
    {
        private static CmdLineParser Parse(params string[] args)
        {
            CmdLineParser parser = new CmdLineParser();
            parser.ProcessCommandLine(args);
            return parser;
        }

        [Fact]
        public void ReadsTheSwitchesAppLooksFor()
        {
            CmdLineParser parser = Parse("-project", "12", "/BACKUP", "-umib", "-about", "-test", "-run",
                "-restore", "\"C:\\My Backups\\set.bot\"", "-name=value");

            Assert.Equal(new ArrayList { "12" }, parser["project"]);
            // /BACKUP is found under backup, so both the slash prefix and the upper case match.
            Assert.Empty(parser["backup"]);
            Assert.NotNull(parser["umib"]);
            Assert.NotNull(parser["about"]);
            Assert.NotNull(parser["test"]);
            Assert.NotNull(parser["run"]);
            // The quotes around a value with spaces are stripped.
            Assert.Equal("C:\\My Backups\\set.bot", parser["restore"][0]);
            Assert.Equal("value", parser["name"][0]);
            Assert.Null(parser["silent"]);
        }

        [Fact]
        public void ASwitchWithNoValueOrNoArgumentsAtAllIsHarmless()
        {
            CmdLineParser parser = Parse("-restore");
            Assert.Empty(parser["restore"]);

            parser = Parse();
            Assert.Empty(parser.Parameters);
            Assert.Null(parser["project"]);
        }

        [Fact]
        public void TwoBareValuesAreBothKeptUnderTheAtKey()
        {
            CmdLineParser parser = Parse("first", "second");
            Assert.Equal(new ArrayList { "first", "second" }, parser["@"]);
        }
    }
}
