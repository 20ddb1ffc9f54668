using System.Net;

namespace WuLiServer {
    /// <summary>
    /// The proxy of the online licence request, kept beside the other settings.
    /// </summary>
    public class ProxySettings {
        private const string FILE_NAME = "ProxySettings.xml";

        public bool UseProxy { get; set; }
        public string ProxyAddress { get; set; } = string.Empty;
        public int ProxyPort { get; set; } = 8080;

        public static ProxySettings Load() {
            return XmlFile.Load<ProxySettings>(FILE_NAME);
        }

        public void Save() {
            XmlFile.Save(FILE_NAME, this);
        }

        /// <summary>
        /// Null when no proxy is used.
        /// </summary>
        internal WebProxy CreateWebProxy() {
            return UseProxy ? new WebProxy(ProxyAddress, ProxyPort) : null;
        }
    }
}
