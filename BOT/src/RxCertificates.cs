/*
 * Static front end to the SecurityLibrary licensing component, created once in the static
 * constructor. Most members wrap one library call in a try block that logs any exception and falls
 * back to a default. Several time the call, logging it as an error when it takes over one second
 * and as info otherwise. Results meant to last for the run are cached in static fields: -1 marks
 * an int flag as not yet queried, and an empty string marks a string as not yet read.
 * CheckPermissionToLaunch is the launch gate, and ProductName combines certificate strings with
 * registry values and application resources.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.Win32;
using System.Windows;
using System.Threading;
using SecurityLibraryCLR;

namespace BOT
{


    public static class RxCertificates
    {
        #region Enums
        /// <summary>
        /// CheckPermissionToLaunch returns only None or CorruptInstall.
        /// </summary>
        public enum LaunchException
        {
            None,
            CorruptInstall,
            FailedEULA,
            Expired,
            Trial
        };
        /// <summary>
        /// TrialState reports one of these values; CheckPermissionToLaunch sets it back to NoTrial.
        /// </summary>
        public enum TrialValue
        {
            NoTrial,
            InTrial,
            TrialExpired,
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Starts with CorruptInstall, so an exception from InitProduct keeps that result. None is
        /// returned only when InitProduct reports the product registered and the
        /// Core_CheckPermissionToLaunch feature is enabled.
        /// </summary>
        public static LaunchException CheckPermissionToLaunch(bool checkForUpdates)
        {
            LaunchException holdReturn = LaunchException.CorruptInstall;

            try
            {
                DateTime dtStart = DateTime.Now;
                bool bIsRegistered = RxCertificates._HomePermits.InitProduct(RxCertificates._ProductID, "MUI",
                    false, checkForUpdates, true);

                // Calls taking over one second are logged as errors so that slow license checks
                // stand out; faster calls are logged as info. The same pattern repeats in the
                // wrappers below.
                TimeSpan tsDuration = DateTime.Now - dtStart;
                if (tsDuration.TotalSeconds > 1d)
                {
                    Utils.Error(string.Format("Returned from SecurityLibrary.InitProduct after {0} seconds",
                       tsDuration.TotalSeconds));
                }
                else
                {
                    Utils.Info(string.Format("Returned from SecurityLibrary.InitProduct after {0} seconds",
                    tsDuration.TotalSeconds));
                }

                // Clearing _CDKey makes the next CDKey read fetch the key again from the suite
                // information.
                _CDKey = string.Empty;
                _TrialState = TrialValue.NoTrial;
                // CheckPermissionToLaunchEnabled is evaluated only when registration succeeded,
                // because && short-circuits. Its result is cached after the first query.
                holdReturn = bIsRegistered && RxCertificates.CheckPermissionToLaunchEnabled ?
                      LaunchException.None : LaunchException.CorruptInstall;
            }
            catch (Exception ex)
            {
                Utils.Error(ex);
            }

            return holdReturn;
        }

        /// <summary>
        /// Delegates to IsFeatureEnabled, which returns false when the library call throws.
        /// </summary>
        public static bool GetCertificateBool(string certificateValue, bool defaultValue)
        {
            bool bReturnValue = RxCertificates.IsFeatureEnabled(certificateValue);

            return bReturnValue;
        }

        public static string GetCertificateString(string certificateValue, string defaultValue)
        {
            // Seeded with the default and passed by ref, so the library writes its answer into it.
            string holdCertificateValue = defaultValue;

            try
            {
                string certGUID = CertificateGUID;

                DateTime dtStart = DateTime.Now;

                _HomePermits.GetCertValueString(certificateValue, ref holdCertificateValue, defaultValue);

                TimeSpan tsDuration = DateTime.Now - dtStart;
                if (tsDuration.TotalSeconds > 1d)
                {
                    Utils.Error(string.Format("Returned from SecurityLibrary.GetCertValueString({0}) after {1} seconds",
                             certificateValue, tsDuration.TotalSeconds));
                }
                else
                {
                    Utils.Info(string.Format("Returned from SecurityLibrary.GetCertValueString({0}) after {1} seconds",
                        certificateValue, tsDuration.TotalSeconds));
                }

            }
            catch (Exception ex)
            {
                Utils.Error(ex);
            }
            // A null or empty result, including one after a failed call, is replaced by the
            // default. A caller gets an empty string only when the default itself is empty.
            if (string.IsNullOrEmpty(holdCertificateValue))
            {
                holdCertificateValue = defaultValue;
            }

            return holdCertificateValue;
        }

        /// <summary>
        /// Same lookup as the two-argument overload, but it skips the library entirely when
        /// certGUID is null or empty. In that case it logs an error and returns the default.
        /// </summary>
        public static string GetCertificateString(string certGUID, string certificateValue, string defaultValue)
        {
            string holdCertificateValue = defaultValue;

            try
            {
                if (!string.IsNullOrEmpty(certGUID))
                {
                    DateTime dtStart = DateTime.Now;

                    _HomePermits.GetCertValueString(certificateValue, ref holdCertificateValue, defaultValue);

                    TimeSpan tsDuration = DateTime.Now - dtStart;
                    if (tsDuration.TotalSeconds > 1d)
                    {
                        Utils.Error(string.Format("Returned from SecurityLibrary.GetCertValueString({0}) after {1} seconds",
                                 certificateValue, tsDuration.TotalSeconds));
                    }
                    else
                    {
                        Utils.Info(string.Format("Returned from SecurityLibrary.GetCertValueString({0}) after {1} seconds",
                        certificateValue, tsDuration.TotalSeconds));
                    }
                }
                else
                {
                    Utils.Error("GetCertificateString: Unable to determine local CertificateGUID");
                }
            }
            catch (Exception ex)
            {
                Utils.Error(ex);
            }

            if (string.IsNullOrEmpty(holdCertificateValue))
            {
                holdCertificateValue = defaultValue;
            }

            return holdCertificateValue;
        }


        /// <summary>
        /// Returns false if the library call throws, so a failure reads as a disabled feature.
        /// </summary>
        public static bool IsFeatureEnabled(string feature)
        {
            bool holdReturn = false;

            try
            {
                DateTime dtStart = DateTime.Now;

                holdReturn = _HomePermits.IsFeatureEnabled(feature);
                TimeSpan tsDuration = DateTime.Now - dtStart;
                if (tsDuration.TotalSeconds > 1d)
                {
                    Utils.Error(string.Format("Returned from SecurityLibrary.IsFeatureEnabled({0}) after {1} seconds",
                        feature, tsDuration.TotalSeconds));
                }
                else
                {
                    Utils.Info(string.Format("Returned from SecurityLibrary.IsFeatureEnabled({0}) after {1} seconds",
                    feature, tsDuration.TotalSeconds));
                }
            }
            catch (Exception ex)
            {
                Utils.Error(ex);
            }

            return holdReturn;
        }

        /// <summary>
        /// Asks the library to check registration and display it; exceptions are logged, not
        /// rethrown.
        /// </summary>
        public static void Register(bool forceRegistration)
        {
            try
            {
                _HomePermits.CheckAndDisplayRegistration();
            }
            catch (Exception ex)
            {
                Utils.Error(ex);
            }
        }

        /// <summary>
        /// runInBackground is passed straight to the library; failures are only logged.
        /// </summary>
        public static void CheckForUpdates(bool runInBackground)
        {
            try
            {
                _HomePermits.CheckForUpdates(runInBackground);
            }
            catch (Exception ex)
            {
                Utils.Error(ex);
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Not cached: each read asks the library. If the call throws, the property reports true.
        /// </summary>
        public static bool Registered
        {
            get
            {
                bool holdRegistered = true;

                try
                {
                    holdRegistered = _HomePermits.IsRegistered();
                }
                catch (Exception ex)
                {
                    Utils.Error(ex);
                }

                return holdRegistered;
            }
        }
        /// <summary>
        /// Resolved once and cached in _ProductName. When the HKLM BuildOEM value is set, the first
        /// GUID whose SKUName certificate string equals it supplies the title bar string. Otherwise
        /// the application resource strProductName is used, and if that is missing too, the
        /// built-in default is returned. Every read also mirrors the result to the ProductName
        /// value under the same key path in HKCU.
        /// </summary>
        public static string ProductName
        {
            get
            {
                string holdProductName = "Valletra BackOnTrack";

                try
                {
                    if (string.IsNullOrEmpty(_ProductName))
                    {
                        RegistryKey regKey = Registry.LocalMachine.OpenSubKey(_PreferenceRegKey);
                        // lets try and determine the OEM product naming.
                        if (regKey != null)
                        {
                            string keyValue = regKey.GetValue("BuildOEM") as string;

                            if (!string.IsNullOrEmpty(keyValue))
                            {
                                for (int i = 0; i < _GUIDList.Count; i++)
                                {
                                    // The SKUName lookup falls back to the default name, and the
                                    // comparison is case-sensitive. The loop stops at the first
                                    // matching GUID.
                                    string skuName = GetCertificateString(_GUIDList[i] as string,
                                                                          "SKUName", holdProductName);

                                    if (string.Compare(skuName, keyValue) == 0)
                                    {
                                        _ProductName = GetCertificateString(_GUIDList[i] as string,
                                                                            "Core_ApplicationTitleBarString",
                                                                            holdProductName);

                                        break;
                                    }
                                }
                            }

                            regKey.Close();
                        }

                        if (string.IsNullOrEmpty(_ProductName))
                        {
                            // Reached when there is no HKLM key, no BuildOEM value or no matching
                            // GUID. If the resource is missing too, _ProductName stays empty and
                            // the whole lookup runs again on the next read.
                            _ProductName = Application.Current.Resources["strProductName"] as string;
                        }
                    }

                    if (!string.IsNullOrEmpty(_ProductName))
                    {
                        holdProductName = _ProductName;
                    }

                    // CreateSubKey opens the HKCU key or creates it, so the value can be stored
                    // even on a first run. The value is written only when it differs, which avoids
                    // a registry write on every read.
                    Microsoft.Win32.RegistryKey regKeyCreate = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(_PreferenceRegKey);
                    if (regKeyCreate != null)
                    {
                        string keyValue = regKeyCreate.GetValue("ProductName") as string;

                        if (string.Compare(keyValue, holdProductName) != 0)
                        {
                            // save it back out.
                            regKeyCreate.SetValue("ProductName", holdProductName);
                        }
                        regKeyCreate.Close();
                    }
                }
                catch (Exception ex)
                {
                    Utils.Error(ex);
                }

                return holdProductName;
            }
        }

        /// <summary>
        /// Cached once a non-empty key comes back; until then each read calls GetSuiteInformation
        /// again. Of the five ref strings that call fills, only the last one, holdCDKey, is kept.
        /// </summary>
        public static string SuiteCDKey
        {
            get
            {
                if (string.IsNullOrEmpty(_SuiteCDKey))
                {
                    string suiteGUID = string.Empty;
                    string holdCDKey = string.Empty;
                    string CDKey = string.Empty;
                    string IssuerDN = string.Empty;
                    string serialNumber = string.Empty;
                    string validUntil = string.Empty;

                    if (_HomePermits.GetSuiteInformation(ref CDKey, ref IssuerDN, ref serialNumber, ref validUntil, ref holdCDKey))
                    {
                        if (!string.IsNullOrEmpty(holdCDKey))
                        {
                            _SuiteCDKey = holdCDKey;
                            _SuiteGUID = suiteGUID;
                        }
                    }
                }
                return _SuiteCDKey;
            }
        }

        /// <summary>
        /// Cached in _SuiteGUID once it is non-empty. While it is empty, every read queries
        /// GetSuiteInformation again and writes trace lines, including the call's duration.
        /// </summary>
        public static string SuiteGUID
        {
            get
            {
                if (string.IsNullOrEmpty(_SuiteGUID))
                {
                    string holdSuiteGUID = string.Empty;
                    string holdCDKey = string.Empty;
                    string CDKey = string.Empty;
                    string IssuerDN = string.Empty;
                    string serialNumber = string.Empty;
                    string validUntil = string.Empty;
                    DateTime dtStart = DateTime.Now;

                    if (_HomePermits.GetSuiteInformation(ref CDKey, ref IssuerDN, ref serialNumber, ref validUntil, ref holdCDKey)
                        && !string.IsNullOrEmpty(holdSuiteGUID))
                    {
                        _SuiteCDKey = holdCDKey;
                        _SuiteGUID = holdSuiteGUID;
                    }
                    else
                    {
                        Trace.WriteLine("No Suite GUID returned");

                    }
                    TimeSpan tsDuration = DateTime.Now - dtStart;
                    if (tsDuration.TotalSeconds > 1d)
                    {
                        Trace.WriteLine(string.Format("Returned from HomePermits.GetSuiteGUIDAndSuiteCDKeyManaged() after {0} seconds",
                           tsDuration.TotalSeconds));
                    }
                    else
                    {
                        Trace.WriteLine(string.Format("Returned from HomePermits.GetSuiteGUIDAndSuiteCDKeyManaged() after {0} seconds",
                        tsDuration.TotalSeconds));
                    }
                }

                return _SuiteGUID;
            }
        }
        /// <summary>
        /// Lazily copies SuiteCDKey into _CDKey. An empty suite key leaves _CDKey empty, so the
        /// lookup is tried again on the next read.
        /// </summary>
        public static string CDKey
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(_CDKey))
                    {
                        _CDKey = RxCertificates.SuiteCDKey;
                    }
                }
                catch (Exception ex)
                {
                    Utils.Error(ex);
                }

                return _CDKey;
            }
        }

        private static string CertificateGUID
        {
            get
            {
                return _CertificateGUID;
            }
        }

        /// <summary>
        /// Tri-state cache: -1 means not queried, 1 enabled, 0 disabled. IsFeatureEnabled catches
        /// its own exceptions, so a failed query is cached as 0 and not retried.
        /// </summary>
        private static bool CheckPermissionToLaunchEnabled
        {
            get
            {
                if (RxCertificates._CheckPermissionToLaunchEnabled == -1)
                {
                    try
                    {
                        bool isEnabled = RxCertificates.IsFeatureEnabled("Core_CheckPermissionToLaunch");
                        RxCertificates._CheckPermissionToLaunchEnabled = isEnabled ? 1 : 0;
                    }
                    catch (Exception ex)
                    {
                        Utils.Error(ex);
                    }
                }

                return RxCertificates._CheckPermissionToLaunchEnabled == 1;
            }
        }

        /// <summary>
        /// Same tri-state cache. If the library call throws, the field stays -1, the property
        /// returns false and the next read queries again.
        /// </summary>
        public static bool UpdateManagerEnabled
        {
            get
            {
                if (RxCertificates._UpdateManagerEnabled == -1)
                {
                    try
                    {
                        bool bIsUpdateManagerEnabled = _HomePermits.IsUpdateManagerEnabled();
                        Trace.WriteLine(string.Format("HomePermits.IsUpdateManagerEnabled() returned {0}"
                            , bIsUpdateManagerEnabled));

                        _UpdateManagerEnabled = bIsUpdateManagerEnabled ? 1 : 0;
                    }
                    catch (Exception ex)
                    {
                        Utils.Error(ex);
                    }
                }

                return RxCertificates._UpdateManagerEnabled == 1;
            }
        }

        /// <summary>
        /// Taken from the current UI culture of the thread that first reads it; later culture
        /// changes are not seen.
        /// </summary>
        public static string ThreeLetterWinLangName
        {
            get
            {
                if (string.IsNullOrEmpty(RxCertificates._ThreeLetterWindowsLanguageName))
                {
                    RxCertificates._ThreeLetterWindowsLanguageName =
                         Thread.CurrentThread.CurrentUICulture.
                         ThreeLetterWindowsLanguageName;
                }

                return RxCertificates._ThreeLetterWindowsLanguageName;
            }
        }

        /// <summary>
        /// Cached the same way, with a negative value as the not-yet-read mark.
        /// </summary>
        public static int LCID
        {
            get
            {

                if (RxCertificates._WinLCID < 0)
                {
                    RxCertificates._WinLCID = Thread.CurrentThread.CurrentUICulture.LCID;
                }

                return RxCertificates._WinLCID;
            }
        }

        public static TrialValue TrialState
        {
            get { return RxCertificates._TrialState; }
        }

        /// <summary>
        /// Reads BuildOEM from HKLM once. A missing key leaves the cache at -1, so the property
        /// returns false and checks again on the next read.
        /// </summary>
        public static bool WOCBuild
        {
            get
            {
                // Valletra BackOnTrack uses a HCLM key key to determine build of WOC or not

                if (RxCertificates._WOCBuild == -1)
                {
                    try
                    {
                        RegistryKey regKey = Registry.LocalMachine.OpenSubKey(_PreferenceRegKey);
                        if (regKey != null)
                        {
                            // A missing value reads as the empty default and so counts as false.
                            // Only the two listed values, compared case-sensitively, set the flag
                            // to 1.
                            string oem = regKey.GetValue("BuildOEM", "") as string;
                            Utils.Info(string.Format("Found HCLM BuildOEM of {0}", oem));
                            if (string.Compare(oem, "WOC") == 0 ||
                                string.Compare(oem, "W11") == 0)
                            {
                                RxCertificates._WOCBuild = 1;
                                Utils.Info("Setting WOCBuild true");
                            }
                            else
                            {
                                RxCertificates._WOCBuild = 0;
                                Utils.Info("Setting WOCBuild false");
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        Utils.Error(ex);
                    }
                }

                return RxCertificates._WOCBuild == 1;
            }

        }

        /// <summary>
        /// Not cached: every read asks the library whether online access is enabled and stores the
        /// inverse. If the call throws, the last stored value is returned, which is false before
        /// any successful call.
        /// </summary>
        public static bool ForceOffline
        {
            get
            {
                try
                {
                    RxCertificates._ForceOffline =  !_HomePermits.IsOnlineAccessEnabled();
                    Trace.WriteLine(string.Format("_HomePermits.IsOnlineAccessEnabled() returned {0}"
                           , !RxCertificates._ForceOffline));
                }
                catch (Exception ex)
                {
                    Utils.Error(ex);
                }

                return RxCertificates._ForceOffline;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Exceptions here are swallowed without logging, unlike in the other wrappers.
        /// </summary>
        public static void GetLanguageTLA(ref string LangaugeTLA)
        {
            try
            {
                _HomePermits.GetPreferredLanguageTLA(
                                 ref LangaugeTLA);
            }
            catch
            {
            }
        }

        #endregion

        #region Private Constants

        private const string _ProductID = "BOTProduct";
        private const string _PreferenceRegKey = @"Software\Valletra\BOTProduct\Preference";
        #endregion

        #region Private Fields
        private static string _CDKey = string.Empty;
        private static string _SuiteCDKey = string.Empty;
        private static string _SuiteGUID = string.Empty;
        private static string _CertificateGUID = string.Empty;
        private static string _ThreeLetterWindowsLanguageName = string.Empty;
        private static string _ProductName = string.Empty;
        /// <summary>
        /// -1 marks these ints as not yet queried. The matching property replaces it with 1 or 0,
        /// or with the LCID for _WinLCID.
        /// </summary>
        private static int _CheckPermissionToLaunchEnabled = -1;
        private static int _WinLCID = -1;
        private static TrialValue _TrialState = TrialValue.NoTrial;
        private static bool _ForceOffline = false;
        private static int _ShowOnlineCategory = -1;
        private static int _UpdateManagerEnabled = -1;
        private static int _WOCBuild = -1;
        private static string _CDDBClientID = string.Empty;
        private static string _CDDBClientTag = string.Empty;

        /// <summary>
        /// Stays null if construction fails. Wrappers with a try block then log the resulting
        /// exception and fall back, while SuiteCDKey and SuiteGUID let it propagate.
        /// </summary>
        private static SecurityLibrary _HomePermits;
        /// <summary>
        /// GUIDs that ProductName searches in order for a SKUName matching BuildOEM.
        /// </summary>
        private static ArrayList _GUIDList = new ArrayList();
        #endregion

        #region Constructor
        /// <summary>
        /// A failure to create the library is logged rather than thrown, so the type still
        /// initializes and its members stay callable.
        /// </summary>
        static RxCertificates()
        {
            try
            {
                _HomePermits = new SecurityLibrary();
            }
            catch (Exception ex)
            {
                Utils.Error(ex);
            }
        }

        #endregion


    }
}
