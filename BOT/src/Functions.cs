using System;
using Microsoft.Win32;

namespace BOT
{
    public static class Functions
    {
        private const string REG_PREFERENCE = @"Software\Valletra\BOTProduct\Preference";

        /// <summary>
        /// The language the installer was built for ("ENU", "DEU", ...), kept beside BuildOEM in
        /// HKLM; empty when missing.
        /// </summary>
        public static string BuildLang
        {
            get
            {
                string buildLang = string.Empty;
                try
                {
                    RegistryKey regKey = Registry.LocalMachine.OpenSubKey(REG_PREFERENCE);
                    if (regKey != null)
                    {
                        buildLang = regKey.GetValue("BuildLang", "") as string;
                        regKey.Close();
                    }
                }
                catch (Exception ex)
                {
                    Utils.Error(ex);
                }
                return buildLang;
            }
        }

        /// <summary>
        /// The redirect address for a link name such as "Support": the base address the product
        /// certificate holds, with the link and the UI language as query values.
        /// </summary>
        public static string CreateRedirectURL(string linkName)
        {
            string redirectURL = RxCertificates.GetCertificateString("Core_RedirectURL", string.Empty);
            return string.Format("{0}?link={1}&lang={2}", redirectURL, Uri.EscapeDataString(linkName),
                RxCertificates.ThreeLetterWinLangName);
        }
    }
}
