// Stands in for the native backup engine service (its OEM feature reader): reads pconfig.dcf,
// an INI-style file of [section] and key=value lines.
using System;
using System.Collections.Generic;
using System.IO;

namespace BOTEngineWrapper
{
    public class PConfigFeaturesWrapper
    {
        Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public PConfigFeaturesWrapper(string dcfPath)
        {
            // A missing file leaves every key empty.
            if (!File.Exists(dcfPath))
            {
                return;
            }
            string section = "";
            foreach (string raw in File.ReadAllLines(dcfPath))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                }
                else if (line.Length > 0 && !line.StartsWith(";") && line.IndexOf('=') > 0)
                {
                    int eq = line.IndexOf('=');
                    values[section + "\n" + line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
        }

        public string GetValue(string section, string key)
        {
            string value;
            return values.TryGetValue(section + "\n" + key, out value) ? value : "";
        }
    }
}
