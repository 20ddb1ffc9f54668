/*
 * Create pairs each rule of the licence file with the number of that software's sessions still
 * open in the session list, giving one row per rule.
 */
using System.Collections.Generic;
using WuLiServer.LicenceFile;

namespace WuLiServer.AccessRules {
    public class SoftwareAccessRuleViewModel {
        public string SoftwareIdentifier { get; set; }
        public int MaxInstances { get; set; }
        public int CurrentUsedInstances { get; set; }
    }

    /// <summary>
    /// The rows of the rules grid: one per software section of the kept licence file, with its
    /// open sessions.
    /// </summary>
    public class SoftwareAccessRuleListViewModel : List<SoftwareAccessRuleViewModel> {
        public static SoftwareAccessRuleListViewModel Create() {
            var rules = new SoftwareAccessRuleListViewModel();
            LicFile licFile = LicFile.Load(LicenceManager.LicenceFilePath);
            // Without a licence file the grid is empty, while a file that is not a licence file
            // makes LicFile.Load throw to the caller.
            if (licFile == null) return rules;
            // Load rereads the saved list only when no server in this process keeps it, so a
            // window in another process sees the sessions the server last saved.
            LicenceUserList users = LicenceUserList.Instance.Load();
            foreach (SoftwareAccessRule rule in licFile.Rules) {
                // Two sections with the same identifier give two rows with the same session count.
                rules.Add(new SoftwareAccessRuleViewModel {
                    SoftwareIdentifier = rule.SoftwareIdentifier,
                    MaxInstances = rule.MaxInstances,
                    CurrentUsedInstances = users.CountOpenSessions(rule.SoftwareIdentifier)
                });
            }
            return rules;
        }
    }
}
