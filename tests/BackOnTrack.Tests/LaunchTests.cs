using BOT;
using Microsoft.Win32;
using Xunit;

namespace BackOnTrack.Tests
{
    // The start-up gates: the licence check (through the licence library's stand-in, which
    // always refuses), the menu and tab gates, and the language chosen for the UI.
    public class LaunchTests
    {
        [Fact]
        public void TheLaunchIsRefusedWithoutARegisteredProduct()
        {
            Assert.Equal(RxCertificates.LaunchException.CorruptInstall, RxCertificates.CheckPermissionToLaunch(true));
            Assert.Equal(RxCertificates.LaunchException.CorruptInstall, RxCertificates.CheckPermissionToLaunch(false));
        }

        [Fact]
        public void AnUnregisteredProductIsOfflineSoRegisterAndUpdatesStayHidden()
        {
            Assert.False(RxCertificates.Registered);
            Assert.True(RxCertificates.ForceOffline);
            Assert.False(new Config().IsShowUpdate());
        }

        [Fact]
        public void DiskBackupsAreHiddenOnlyInTheBasicEditionWithoutDiskRecovery()
        {
            Config config = new Config();
            RegistryKey preference = Registry.LocalMachine.CreateSubKey(@"Software\Valletra\BOTProduct\Preference");
            try
            {
                preference.SetValue("BuildOEM", "OE3");
                Assert.False(config.IsShowDRecovery());
                Assert.False(config.IsShowDRBackups());

                preference.SetValue("BuildOEM", "OE1");
                Assert.True(config.IsShowDRBackups());
            }
            finally
            {
                // Passing false makes DeleteValue not throw when the value is already gone, so
                // cleanup works even if a SetValue failed.
                preference.DeleteValue("BuildOEM", false);
                preference.Close();
            }
        }

        [Fact]
        public void LanguageIdsMapToTheirThreeLetterCodesAndOthersToEnglish()
        {
            Config config = new Config();
            // 0x0407 is German (Germany) and 0x0C0A is Spanish. 0x0011 holds only the Japanese
            // primary language with no sublanguage, so the mapping must also accept a bare primary
            // id.
            Assert.Equal("DEU", config.LangIDToString(0x0407));
            Assert.Equal("ESN", config.LangIDToString(0x0C0A));
            Assert.Equal("JPN", config.LangIDToString(0x0011));
            Assert.Equal("ENU", config.LangIDToString(0x0809));
        }
    }
}
