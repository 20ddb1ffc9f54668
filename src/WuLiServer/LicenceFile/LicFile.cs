using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using WuLiServer.AccessRules;
using WuLiTools;
using WuLiTools.Application;

namespace WuLiServer.LicenceFile {
    /// <summary>
    /// The licence file as a source hands it over: ini text with the main section [Licence]
    /// (SerialNumber, and ValidTo; without ValidTo the licence is unlimited) and one section per
    /// software identifier with MaxInstances.
    /// </summary>
    internal class LicFile {
        internal const string MAIN_SECTION = "Licence";

        public DateTime? ValidTo { get; private set; }
        public List<SoftwareAccessRule> Rules { get; } = new List<SoftwareAccessRule>();

        /// <summary>
        /// Reads the file, null where there is none, and publishes its main section on
        /// topic://IniFileMainSectionChanged. A file that is not a licence file throws.
        /// </summary>
        public static LicFile Load(string path) {
            LicFile licFile = File.Exists(path) ? Parse(File.ReadAllLines(path)) : null;
            IniFileMainSectionInfos infos = licFile == null ? null : new IniFileMainSectionInfos { ValidToTimestamp = licFile.ValidTo };
            ApplicationContext.ApplicationEventBroker.Fire("topic://IniFileMainSectionChanged", licFile, new IniFileMainSectionChangedEventArgs(infos));
            return licFile;
        }

        internal static LicFile Parse(string[] lines) {
            var licFile = new LicFile();
            bool hasMainSection = false;
            string section = null;
            SoftwareAccessRule rule = null;
            foreach (string rawLine in lines) {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith(";")) continue;
                if (line.StartsWith("[") && line.EndsWith("]")) {
                    section = line.Substring(1, line.Length - 2).Trim();
                    rule = null;
                    if (section == MAIN_SECTION) {
                        hasMainSection = true;
                    } else {
                        rule = new SoftwareAccessRule { SoftwareIdentifier = section };
                        licFile.Rules.Add(rule);
                    }
                    continue;
                }
                int separator = line.IndexOf('=');
                if (section == null || separator < 0) throw new FormatException("Ungültige Zeile in der Lizenzdatei: " + line);
                string key = line.Substring(0, separator).Trim();
                string value = line.Substring(separator + 1).Trim();
                if (rule == null && key == "ValidTo") {
                    licFile.ValidTo = DateTime.Parse(value, CultureInfo.InvariantCulture);
                } else if (rule != null && key == "MaxInstances") {
                    rule.MaxInstances = int.Parse(value, CultureInfo.InvariantCulture);
                }
            }
            if (!hasMainSection) throw new FormatException("Der Abschnitt [" + MAIN_SECTION + "] fehlt in der Lizenzdatei.");
            return licFile;
        }
    }
}
