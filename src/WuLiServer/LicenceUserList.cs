using System;
using System.Collections.Generic;
using System.Net;
using WuLiServer.AccessRules;

namespace WuLiServer {
    /// <summary>
    /// The sessions of the server. The server saves the list in the data folder at every change;
    /// a window in another process reads it from there with Load.
    /// </summary>
    public class LicenceUserList : List<LicenceUser>, ICloneable {
        private const string FILE_NAME = "Userlist.xml";

        public static LicenceUserList Instance { get; } = new LicenceUserList();

        /// <summary>
        /// True while a server of this process keeps the list: then the list in memory is the
        /// original and Load leaves it as it is.
        /// </summary>
        internal bool IsServed { get; set; }

        public LicenceUserList Load() {
            lock (this) {
                if (!IsServed) {
                    Clear();
                    AddRange(XmlFile.Load<LicenceUserList>(FILE_NAME));
                }
            }
            return this;
        }

        public object Clone() {
            lock (this) {
                var clone = new LicenceUserList();
                clone.AddRange(this);
                return clone;
            }
        }

        internal int CountOpenSessions(string softwareIdentifier) {
            lock (this) {
                return FindAll(u => u.LogOutTime == null && u.AccessRule.SoftwareIdentifier == softwareIdentifier).Count;
            }
        }

        /// <summary>
        /// Opens a session under the rule while fewer than MaxInstances of its sessions are open;
        /// null, with the reason in denial, where all are taken.
        /// </summary>
        internal LicenceUser LogIn(SoftwareAccessRule rule, string userName, IPEndPoint client, out string denial) {
            lock (this) {
                if (CountOpenSessions(rule.SoftwareIdentifier) >= rule.MaxInstances) {
                    denial = string.Format("Alle {0} Lizenzen der Software '{1}' sind vergeben.", rule.MaxInstances, rule.SoftwareIdentifier);
                    return null;
                }
                var user = new LicenceUser { Name = userName, IP = client.Address.ToString(), PortNr = client.Port, LogInTime = DateTime.Now, AccessRule = rule };
                Add(user);
                Save();
                denial = null;
                return user;
            }
        }

        internal void LogOut(LicenceUser user) {
            lock (this) {
                user.LogOutTime = DateTime.Now;
                Save();
            }
        }

        /// <summary>
        /// Sessions left open by a server that ended without closing them are closed now.
        /// </summary>
        internal void CloseOpenSessions() {
            lock (this) {
                ForEach(u => u.LogOutTime = u.LogOutTime ?? DateTime.Now);
                Save();
            }
        }

        private void Save() {
            XmlFile.Save(FILE_NAME, this);
        }
    }
}
