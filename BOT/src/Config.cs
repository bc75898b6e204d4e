using System;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

using Valletra.WPF.Windows.Interop;
using BOT.Properties;
using System.Windows.Interop;
using System.IO;
using System.Threading;
using BOTEngineWrapper;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;


namespace BOT
{
    public class Config
    {

        #region temp register path
        // for testing projects only - External to the suite. For instance this program may not be installed
        // when testing OnlineUpdate.
        private readonly string REG_MYPREFERENCE = "SOFTWARE\\Valletra\\BOTProduct\\Preference";
        private readonly string REG_UNINSTALL = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\";
        private readonly string REG_MYUNINSTALL = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{729B89D0-946A-407E-A121-343BD3320C40}";
        private readonly string REG_MPIUNINSTALL = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{F353F974-64FF-44F5-AE2D-D079964C5685}";
        private readonly string REG_SR_UNINSTALL = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{0517F875-BBB2-4812-A63E-733B33CEF215}";
        private readonly string REG_BOTAPP_PE_UNINSTALL = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{BD3EAE4D-862D-4D41-8BB5-F5C2CFFE6022}";
        //System Rollback's backup Folder(include snapshot, hiber, journal)
        private readonly string IRSaveFolder = "System Rollback Data";
        #endregion temp register path

        public Config()
        {

        }

        public string GetLang()
        {
            return m_cstrLang;
        }
        public bool IsShowUpdate()
        {
            if (RxCertificates.UpdateManagerEnabled == false || RxCertificates.ForceOffline == true)
            {
                return false;
            }
            return true;
        }

        #region get infomation from registers
        /// <summary>
        /// Returns the Uninstall path of the first product listed in the UsedBy value of this
        /// product's own Uninstall key, or an empty string if that key is missing, the value is not
        /// a multi-string, or the list is empty. Only the first entry is used.
        /// </summary>
        string Get1stUsedByMpiUninstallKey()
        {
            //must be MS Windows Platform, and the case:MPI was not installed,but another suite was installed before,like;Photo&Video...
            //P2G app register path is HKLM/Software/Microsoft/Windows/Current/Uninstall/GUID/UsedBy   that is MULTI_STRING
            Microsoft.Win32.RegistryKey regKey1stMpi = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(REG_MYUNINSTALL);
            if (regKey1stMpi == null)
            {
                return "";
            }
            string strUninstallPath1st = "";
            if (regKey1stMpi.GetValue("UsedBy") != null
                && Microsoft.Win32.RegistryValueKind.MultiString == regKey1stMpi.GetValueKind("UsedBy"))
            {

                string[] values = regKey1stMpi.GetValue("UsedBy") as string[];
                if (values != null && values.Length > 0)
                {
                    strUninstallPath1st = REG_UNINSTALL + values[0];
                }
            }
            regKey1stMpi.Close();
            return strUninstallPath1st;
        }
        /// <summary>
        /// Reads a string value under HKLM. An empty key path, an empty value name, a missing key,
        /// a missing value or a non-string value all return an empty string, never null.
        /// </summary>
        public static string GetRegistData(string regkey, string name)
        {
            if (string.IsNullOrEmpty(regkey) || string.IsNullOrEmpty(name))
            {
                return "";
            }
            string value = "";
            Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regkey);
            if (regKey != null)
            {
                value = regKey.GetValue(name) as string;
                if (value == null)
                {
                    value = "";
                }
                regKey.Close();
            }
            return value;
        }
        /// <summary>
        /// Tries the registry locations in a fixed order and returns the first non-empty value: the
        /// MPI Uninstall key, then the first UsedBy product, then this product's own Uninstall key,
        /// then the Preference key. Changing the order changes which source wins when more than one
        /// holds the value.
        /// </summary>
        string GetRegistData(string name)
        {
            //from most presence BOTProduct to least  
            // step 1/3"strPath_BOTReg：SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{F353F974-64FF-44F5-AE2D-D079964C5685}"
            string strValue = GetRegistData(REG_MPIUNINSTALL, name);
            if (!string.IsNullOrEmpty(strValue))
            {
                return strValue;
            }

            // step 2/3 "HKLM/Software/Microsoft/Windows/Current/Uninstall/{729B89D0-946A-407E-A121-343BD3320C40}/UsedBy"  multi-string value
            //that is for  P2G:we need to find 'BOT'
            strValue = GetRegistData(Get1stUsedByMpiUninstallKey(), name);
            if (!string.IsNullOrEmpty(strValue))
            {
                return strValue;
            }

            // step 3/3  "SOFTWARE\\Valletra\\BOTProduct\\Preference"
            //last option:processing not from MPI,but BOT.exe as sub-program
            strValue = GetRegistData(REG_MYUNINSTALL, name);
            if (!string.IsNullOrEmpty(strValue))
            {
                return strValue;
            }
            return GetRegistData(REG_MYPREFERENCE,name);
        }
        //last Option;for Test Case
        //get information from "HKLM/Software/Valletra/BOTProduct/Preference"
        public string GetMemberProductTLA()
        {
            return GetRegistData(REG_MYPREFERENCE, "BuildOEM");
        }

        /// <summary>
        /// Prefers the SKU value. If no source has one, it falls back to BuildOEM, which is looked
        /// up through the same four-step search.
        /// </summary>
        public string GetSuiteTLA()
        {
            string tla = GetRegistData("SKU");
            if (!string.IsNullOrEmpty(tla))
            {
                return tla;
            }
            return GetRegistData("BuildOEM");
        }

        #region
        //support Major.minor only
        //Now changed with Major.minor.build.reversion
        public string GetVersion()
        {
            // The version is cached after the first lookup. An empty registry result falls back to
            // "4.0", so later calls never read the registry again.
            if (String.IsNullOrEmpty(m_cstrVersion))
            {
                m_cstrVersion = GetRegistData("DisplayVersion");
                if (string.IsNullOrEmpty(m_cstrVersion))
                {
                    m_cstrVersion = "4.0";
                }
            }
            return m_cstrVersion;
        }

        //new method;build number
        public string GetBuild()
        {
            return GetRegistData("BuildNumber");
        }
        #endregion

        public string GetCompanyName()
        {
            // Cached like the version. An empty registry result falls back to the fixed publisher
            // name.
            if (String.IsNullOrEmpty(m_cstrPublisher))
            {
                m_cstrPublisher = GetRegistData("Publisher");
                if (string.IsNullOrEmpty(m_cstrPublisher))
                {
                    m_cstrPublisher = "Valletra";
                }
            }
            return m_cstrPublisher;
        }

        #endregion//get information from registers

        #region language setting

        string m_cstrVersion = "";
        string m_cstrPublisher = "";
        /// <summary>
        /// Static, so every Config instance shares the language chosen by the most recent
        /// LoadLanguage call.
        /// </summary>
        static String m_cstrLang = "ENU";

        //语言名称
        string culName = "en-US";//ini  from mpi

        /// <summary>
        /// Picks the UI language from the system default LCID, lets RxCertificates override it, and
        /// merges the matching resource dictionary. If that fails, it retries with en-US and
        /// returns false only when en-US also cannot be loaded.
        /// </summary>
        public bool LoadLanguage()
        {
            ResourceDictionary rsDictionary = null;

            //GetData: Language from MPIApplication
            //another method directly from registry value"{8A96F9DA-FCB8-48FB-AC65-C16DC6F27785}:IndentLanguage" integer
            //transfer it to string by default

            int i32NowMPIApplicationLang = Win32.GetSystemDefaultLCID();
            // An unmapped LCID becomes "ENU" here, before RxCertificates.GetLanguageTLA gets a
            // chance to replace it.
            m_cstrLang = LangIDToString(i32NowMPIApplicationLang);
            RxCertificates.GetLanguageTLA(ref m_cstrLang);

            try
            {
                //change string code to xx-XX code for app
                switch (m_cstrLang)
                {
                    //use three-letter TLA mode
                    case "DAN"://da
                        culName = "da-DA";
                        break;
                    case "DEU"://de
                        culName = "de-DE";
                        break;
                    case "ENU"://en
                        culName = "en-US";
                        break;
                    case "ESN"://es
                        culName = "es-ES";
                        break;
                    case "FIN"://fi
                        culName = "fi-FI";
                        break;
                    case "FRA"://fr
                        culName = "fr-FR";
                        break;
                    case "ITA"://it
                        culName = "it-IT";
                        break;
                    case "JPN"://ja
                        culName = "ja-JP";
                        break;
                    case "KOR"://ko
                        culName = "ko-KR";
                        break;
                    case "NOR"://no
                        culName = "no-NO";
                        break;
                    case "NLD"://nl
                        culName = "nl-NL";
                        break;
                    case "PTB"://pt
                        culName = "pt-BR";
                        break;
                    case "PTG":
                        culName = "pt-PT";
                        break;
                    case "RUS"://ru
                        culName = "ru-RU";
                        break;
                    case "SVE"://sv
                        culName = "sv-SE";
                        break;
                    case "CHS"://zh-CN
                        culName = "zh-CN";
                        break;
                    case "CHT"://zh-TW
                        culName = "zh-TW";
                        break;
                    default:
                        culName = "en-US";
                        break;
                }

                // LoadComponent throws when the XAML file is missing. The catch turns that into a
                // null dictionary so the en-US fallback below runs.
                rsDictionary = Application.LoadComponent(new Uri("languages\\" + culName + ".xaml", UriKind.Relative)) as ResourceDictionary;
            }
            catch
            {
                rsDictionary = null;
            }

            //if the IndentLanguage is not support or Resources not exist for this language
            if (rsDictionary == null)
            {
                try
                {
                    //Set TLA to ENU,try to load EN-US
                    m_cstrLang = "ENU";
                    culName = "en-US";
                    rsDictionary = Application.LoadComponent(new Uri("languages\\" + culName + ".xaml", UriKind.Relative)) as ResourceDictionary;
                }
                catch
                {
                    //login error_info: Error Read Language File, 
                    CommonDialog.ShowOKCancelDlg(
                        Application.Current.Resources["strProductName"] as string,
                        Application.Current.Resources["strErrNoResFile"] as string, false);
                    return false;
                }
            }

            //Step Back: Both IndentLanguage and default 'EN-US' language supporting file not exit
            if (rsDictionary != null)
            {
                Application.Current.Resources.MergedDictionaries.Add(rsDictionary);
            }
            // Runs after the base dictionary is merged, so CALTETIX entries added later take
            // precedence for keys they redefine.
            LoadCALTETIXLang(null);
            return true;
        }

        /// <summary>
        /// With a null window, the CALTETIX overlay goes into the application resources; otherwise
        /// it goes into that window only. A missing overlay file is ignored.
        /// </summary>
        public void LoadCALTETIXLang(Window wnd)
        {
            string culNameCALTETIX = null;
            if (PConfig.IsEnableCALTETIXOnly())
            {//if it is CALTETIX product,try to load CALTETIX version language
                culNameCALTETIX = culName + "-CALTETIX";
            }

            //load Caltetix langauge
            if (!String.IsNullOrEmpty(culNameCALTETIX))
            {
                ResourceDictionary rsDictionary = null;
                try
                {
                    rsDictionary = 
                        Application.LoadComponent(new Uri("languages\\" + culNameCALTETIX + ".xaml", UriKind.Relative)) as ResourceDictionary;
                }
                catch
                {
                    //CALTETIX language not exists, ignore it.
                }

                if (rsDictionary != null)
                {
                    if (wnd == null)
                    {
                        Application.Current.Resources.MergedDictionaries.Add(rsDictionary);
                    }
                    else
                    {
                        wnd.Resources.MergedDictionaries.Add(rsDictionary);
                    }
                }
            }
        }

        /// <summary>
        /// Maps a Windows LCID to a three-letter code. Two Spanish IDs and two Japanese IDs map to
        /// the same code. Any other ID, including other English locales, gives "ENU".
        /// </summary>
        public string LangIDToString(int iLangID)
        {
            //TLA   
            string lang = "ENU";
            switch (iLangID)
            {
                case 0x0406://DAN
                    lang = "DAN";
                    break;
                case 0x0407://DEU
                    lang = "DEU";
                    break;
                case 0x0409://(ENU)
                    lang = "ENU";
                    break;
                case 0x040A:
                case 0x0C0A:
                    lang = "ESN";
                    break;
                case 0x040B:
                    lang = "FIN";
                    break;
                case 0x040C:
                    lang = "FRA";
                    break;
                case 0x0410:
                    lang = "ITA";
                    break;
                case 0x0011:
                case 0x0411:
                    lang = "JPN";
                    break;
                case 0x0412:
                    lang = "KOR";
                    break;
                case 0x0414:
                    lang = "NOR";
                    break;
                case 0x0413:
                    lang = "NLD";//"nl-NL"
                    break;
                case 0x0416:
                    lang = "PTB";
                    break;
                case 0x0816:
                    lang = "PTG";
                    break;
                case 0x0419:
                    lang = "RUS";
                    break;
                case 0x041D:
                    lang = "SVE";
                    break;
                case 0x0804:
                    lang = "CHS";
                    break;
                case 0x0404:
                    lang = "CHT";
                    break;
                default://not support:The system default language convert to default display U.S ENU
                    lang = "ENU";
                    break;
            }
            return lang;
        }
        #endregion

        #region help links
        //base path "C:\Program Files (x86)\Roxio\Back-on-Track 8\"
        //path     "Help\ENU\BOT.chm"

        //Progress Title Page
        public readonly string kHelp_Category = "BOT_dialogs_categories.html";
        public readonly string kHelp_Policy = "BOT_Dialogs.8.1.html";
        public readonly string kHelp_WhatisThis = "BOT_advanced_backup_my_data_tips.html";

        /// <summary>
        /// Builds the help path from the folder above the application base. For example,
        /// "C:\App\Bin\" becomes "C:\App\", giving "C:\App\Help\ENU\BOT.chm". If there is no
        /// trailing backslash, the base is used unchanged.
        /// </summary>
        public bool GetHelpFilepath(ref string helpPath)
        {
            // appPath == "C:\Program Files (x86)\Roxio\BackOnTrack 8\"
            string appPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;

            int nPos = appPath.LastIndexOf('\\');
            if ((nPos >= 0) && (nPos == appPath.Length - 1))
            {
                //Remove the last '\'
                appPath = appPath.Substring(0, nPos);
                nPos = appPath.LastIndexOf('\\');
                if (nPos >= 0)
                {
                    //Remove the last '\'
                    appPath = appPath.Substring(0, nPos + 1);
                }
            }
            bool retValue = true;

            //look for the selected language help file first
            helpPath = appPath + "Help\\" + m_cstrLang + "\\" + HelpFileName.helpFileName;

            //try to look for the ENU help file if foreign one doesn't exist.
            //even english help file doesn't exist, still show it
            if (!FileOperate.IsFileExists(helpPath))
            {
                helpPath = appPath + "Help\\ENU\\" + HelpFileName.helpFileName;
                retValue = FileOperate.IsFileExists(helpPath);
            }

            return retValue;
        }
        public string GetProductName()
        {
            //for the language file, can't get product name
            return Application.Current.Resources["strProductName"] as string;

        }

        public void OpenHelp(string helplinkWhere)
        {
            bool bSucceed = false;
            try
            {
                string strHelpName = "";
                bSucceed = GetHelpFilepath(ref strHelpName);

                // A topic is appended as "::/topic" only when the file was found and the topic is
                // non-empty.
                if (bSucceed && helplinkWhere != null && helplinkWhere.Length > 0)
                {
                    // uri cannot create with empty string
                    strHelpName += "::/";//Nextpart  
                    strHelpName += helplinkWhere;
                }

                WindowInteropHelper ih = new WindowInteropHelper(Application.Current.MainWindow);
                // Success only
                Win32.HtmlHelp(IntPtr.Zero, strHelpName, (uint)HtmlHelpCommand.HH_DISPLAY_TOPIC, 0);
                //only parameters(0,path) OK
            }
            catch
            {
                //bSucceed = false when exception
                bSucceed = false;
            }
            if (!bSucceed)
            {
                Utils.ShowOkMessage("strError_HelpNotExist");
                return;
            }
        }
        #endregion

        #region License
        /// <summary>
        /// Returns true only for a normal or trial launch. An expired product, any other launch
        /// state, or an exception shuts the application down and returns false.
        /// </summary>
        public bool CheckLaunch()
        {
            try
            {
                RxCertificates.LaunchException launchException = RxCertificates.CheckPermissionToLaunch(Settings.Default.CheckForUpdatesOnLaunch);
                // Expired gets its own logged message; every other non-permitted state shuts down
                // without one.
                switch (launchException)
                {
                    case RxCertificates.LaunchException.None:
                    case RxCertificates.LaunchException.Trial:
                        break;

                    case RxCertificates.LaunchException.Expired:
                        Utils.Error("Product has Expired");
                        Application.Current.Shutdown();
                        return false;
                    default:
                        Application.Current.Shutdown();
                        return false;
                }
            }
            catch (Exception ex)
            {
                Utils.Error(ex);
                if (ex.InnerException != null)
                {
                    Utils.Error(ex.InnerException);
                }

                Application.Current.Shutdown();
                return false;
            }
            catch
            {
                //do nothing
            }
            return true;
        }
        #endregion

        #region System Languages:The entire application should use the same threading language.

        /// <summary>
        /// Sets both thread cultures from the installer's build language and returns that language
        /// unchanged. Codes other than the eight listed leave the thread culture as it is.
        /// </summary>
        public string SetThreadLanguage()
        {
            // Get the language that the installer is using.
            string strBuild = String.Empty;
            strBuild = Functions.BuildLang;

            // Set it for the engine.
            string language = null;
            if (!String.IsNullOrEmpty(strBuild))
            { 
                if (strBuild == "ENU")
		            language = "en-us";
	            else if (strBuild == "ITA")
		            language = "it-IT";
	            else if (strBuild == "DEU")
		            language = "de-DE";
	            else if (strBuild == "ESN")
		            language = "es-ES";
	            else if (strBuild == "FRA")
		            language = "fr-fr";
	            else if (strBuild == "JPN")
		            language = "ja-JP";
	            else if (strBuild == "NLD")
		            language = "nl-NL";
	            else if (strBuild == "PTB")
		            language = "pt-BR";
            }
            if (!String.IsNullOrEmpty(language))
            {
                CultureInfo ci = new CultureInfo(language);
                System.Diagnostics.Trace.WriteLine(string.Format("Setting thread culture to {0}", ci.EnglishName));
                // The current date format is kept, so only language resources change and dates
                // still follow the existing culture.
                ci.DateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat; // in case we have CALTETIX dates.
                Thread.CurrentThread.CurrentUICulture = ci;
                Thread.CurrentThread.CurrentCulture = ci;
            }
            return strBuild;
        }
        #endregion System Languages:The entire application should use the same threading language.

        #region For System Rollback And D'Recovery
        /// <summary>
        /// </summary>
        /// <returns>True:Installed, False:Not</returns>
        //This check by InstallLocation registry key, which is different from IsIRActive 
        //that only check installed by Installer or not.
        private bool IsDRPEInstalled()
        {
            bool bInstalled = false;
            try
            {
                Microsoft.Win32.RegistryKey InstallRegistryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(REG_BOTAPP_PE_UNINSTALL);
                if (InstallRegistryKey != null)
                {
                    InstallRegistryKey.Close();
                    bInstalled = true;
                }
            }
            catch { }
            return bInstalled;
        }
        public bool IsIRActive()
        {
            bool bInstalled = false;
            try
            {
                // The default registry view is checked first, then the 64-bit view, so an
                // installation recorded in either view is found.
                Microsoft.Win32.RegistryKey InstallRegistryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(REG_SR_UNINSTALL);
                if (InstallRegistryKey != null)
                {
                    InstallRegistryKey.Close();
                    bInstalled = true;
                }
                else
                {
                    InstallRegistryKey = Win32.OpenSubKey(Microsoft.Win32.Registry.LocalMachine, REG_SR_UNINSTALL, false, Win32.eRegWow64Options.KEY_WOW64_64KEY);
                    if (InstallRegistryKey != null)
                    {
                        InstallRegistryKey.Close();
                        bInstalled = true;
                    }
                }
            }
            catch { }
            return bInstalled;
        }

        /// <summary>
        /// To check if the volume has been protected by system rollback
        /// 
        /// This method also can be used in restore part, even though the System Rollback 
        /// has been uninstalled already
        /// 
        /// </summary>
        /// <param name="chDriver"></param>
        /// <returns></returns>
        public bool IsIRProtectVolume(char chDriver)
        {
            string strVolumePath = string.Format(@"{0}:\{1}\", chDriver, IRSaveFolder);
            return FileOperate.IsPathExists(strVolumePath);
        }
        #endregion

        #region Feature Control
        /// <summary>
        /// Shown when the PE component is installed or the CALTETIX-only mode is on.
        /// </summary>
        public bool IsShowDRecovery()
        {
            //CALTETIX Soft
            if (IsDRPEInstalled() || PConfig.IsEnableCALTETIXOnly())
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Hidden only when D'Recovery is not shown and the member product TLA, read from the
        /// Preference key alone, is "OE3".
        /// </summary>
        public bool IsShowDRBackups()
        {
            //system rollback always show backup data friture
            //but not the PE in the case
            //CALTETIX need just like valletra p2g8.0
            if (IsShowDRecovery())
            {
                return true;
            }

            // Don't show the D'recovery disks if this is the basic BOT.
            return GetMemberProductTLA() != "OE3";
        }
        #endregion
    }


    /// <summary>
    /// Base page for wizard steps. Subclasses may compute the detail text in GetStepDetail instead
    /// of returning the stored field.
    /// </summary>
    public class StepPage : Page
    {
        public Window parentWindow;
        public Int32 nCurPage;
        //for advance setting
        protected String strStepDetail = null;

        public StepPage()
        {
        }

        public StepPage(Window parentWindow)
        {
            this.parentWindow = parentWindow;
        }

        //Shortcut to get it.
        public String StepDetail
        {
            get
            {
                return strStepDetail;
            }
            //Shortcut to set it.
            set
            {
                strStepDetail = value;
            }
        }

        //The method could be overriden by subclass
        public virtual void SetStepDetail(String StepDetail)
        {
            strStepDetail = StepDetail;
        }

        public virtual String GetStepDetail()
        {
            return strStepDetail;
        }
    }

    /// <summary>
    /// context id related BOT.skl & Help/template.htm
    /// htmlhelp beta without pic cuz htm dir limit:screenshot.images don't put inside
    /// </summary>
    public class HelpFileName
    {
        //help file name
        public static string helpFileName = "BOT.chm";

        //First page
        public static string helpStarted = "bc_getting_started.html";

        //Advanced Setting  Page
        public static string helpOne_Click = "BOT_one_click_intro.html";
        public static string helpMyDataOne_ClickSettings = "BOT_one_click_my_data.html";
        public static string helpOne_ClickPCSettings = "BOT_one_click_entire.html";
        public static string helpsystem_rollback_settings = "system_rollback_settings.html";
        public static string helpadvanced_intro = "BOT_advanced_intro.html";
        public static string helpadvanced_my_data_tips = "BOT_advanced_my_data_tips.html";
        public static string helpadvanced_partition = "BOT_advanced_partition.html";

        //Restore page
        public static string helprestore_intro = "BOT_restore_intro.html";
        public static string helprestore_data_tips = "BOT_restore_data_tips.html";
        public static string helprestore_entire = "BOT_restore_entire.html";
        public static string helprestore_partition = "BOT_restore_partition.html";
        public static string helpsystem_rollback_restore = "system_rollback_restore.html";
        public static string helpmanage_disk_space = "manage_disk_space.html";
    }
}
