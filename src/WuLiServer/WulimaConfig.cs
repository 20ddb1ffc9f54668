using System.Configuration;

namespace WuLiServer {
    /// <summary>
    /// The program's own settings from the appSettings of its configuration file.
    /// </summary>
    public class WulimaConfig {
        private WulimaConfig() {
            bool enableMultiInstanceMode;
            bool.TryParse(ConfigurationManager.AppSettings["WulimaConfig.EnableMultiInstanceMode"], out enableMultiInstanceMode);
            EnableMultiInstanceMode = enableMultiInstanceMode;
        }

        public static WulimaConfig Instance { get; } = new WulimaConfig();

        /// <summary>
        /// Only in multi-instance mode does -INSTANCENAME=name count.
        /// </summary>
        public bool EnableMultiInstanceMode { get; }
    }
}
