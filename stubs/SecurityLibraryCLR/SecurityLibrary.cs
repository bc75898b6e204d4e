// Stand-in for the licence library SecurityLibraryCLR (SecurityLibrary), which asks a licence
// server. No server can be reached here, so it always refuses: the product is not registered, no
// feature is enabled, and nothing is registered or fetched. No key, setting or date changes that.
using System;

namespace SecurityLibraryCLR
{
    public class SecurityLibrary
    {
        /// <summary>
        /// Returns whether the product is registered: never.
        /// </summary>
        public bool InitProduct(string productId, string language, bool showDialogs, bool checkForUpdates, bool useCache)
        {
            return IsRegistered();
        }

        public bool IsRegistered()
        {
            return false;
        }

        public bool IsFeatureEnabled(string feature)
        {
            return false;
        }

        /// <summary>
        /// No certificate holds the value, so value gets the default.
        /// </summary>
        public void GetCertValueString(string certificateValue, ref string value, string defaultValue)
        {
            value = defaultValue;
        }

        public void CheckAndDisplayRegistration()
        {
        }

        public void CheckForUpdates(bool runInBackground)
        {
        }

        /// <summary>
        /// No suite is registered; the arguments are left as they are.
        /// </summary>
        public bool GetSuiteInformation(ref string cdKey, ref string issuerDN, ref string serialNumber, ref string validUntil, ref string suiteCDKey)
        {
            return false;
        }

        public bool IsUpdateManagerEnabled()
        {
            return false;
        }

        public bool IsOnlineAccessEnabled()
        {
            return false;
        }

        /// <summary>
        /// No preference is stored, so the language given is kept.
        /// </summary>
        public void GetPreferredLanguageTLA(ref string languageTLA)
        {
        }
    }
}
