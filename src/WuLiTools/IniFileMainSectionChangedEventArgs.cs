using System;

namespace WuLiTools {
    /// <summary>
    /// What the main section of the licence file holds.
    /// </summary>
    public class IniFileMainSectionInfos {
        /// <summary>
        /// The end of the licence; null for an unlimited licence.
        /// </summary>
        public DateTime? ValidToTimestamp { get; set; }
    }

    /// <summary>
    /// Published on topic://IniFileMainSectionChanged whenever the licence file is read. Infos is
    /// null where there is no licence file.
    /// </summary>
    public class IniFileMainSectionChangedEventArgs : EventArgs {
        public IniFileMainSectionChangedEventArgs(IniFileMainSectionInfos infos) {
            Infos = infos;
        }

        public IniFileMainSectionInfos Infos { get; }
    }
}
