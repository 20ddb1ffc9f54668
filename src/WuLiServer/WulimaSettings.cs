using WuLiServer.LicenceFile;

namespace WuLiServer {
    /// <summary>
    /// The settings that the settings dialog edits, kept in the data folder. A new instance holds
    /// the defaults.
    /// </summary>
    public class WulimaSettings {
        private const string FILE_NAME = "WulimaSettings.xml";

        public string SerialNumber { get; set; } = string.Empty;
        public string LicenceKey { get; set; } = string.Empty;
        public LicFileSource LicenceSource { get; set; } = LicFileSource.WurmKey;
        public int PortNr { get; set; } = 9555;
        public int WebUIPort { get; set; } = 9556;
        public bool WebUIActive { get; set; }

        internal static WulimaSettings Load() {
            return XmlFile.Load<WulimaSettings>(FILE_NAME);
        }

        internal void Save() {
            XmlFile.Save(FILE_NAME, this);
        }
    }
}
