using System;
using WuLiServer.AccessRules;

namespace WuLiServer {
    /// <summary>
    /// A session that the server granted: open until the client disconnects, when LogOutTime is
    /// set.
    /// </summary>
    public class LicenceUser {
        public string Name { get; set; }
        public string IP { get; set; }
        public int PortNr { get; set; }
        public DateTime LogInTime { get; set; }
        public DateTime? LogOutTime { get; set; }
        public SoftwareAccessRule AccessRule { get; set; }
    }
}
