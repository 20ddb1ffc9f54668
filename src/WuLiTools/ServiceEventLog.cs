using System.Diagnostics;

namespace WuLiTools {
    /// <summary>
    /// The event log source of the service, registered in the Application log when it is missing.
    /// </summary>
    public static class ServiceEventLog {
        public static void CreateInstance(string source) {
            if (!EventLog.SourceExists(source)) {
                EventLog.CreateEventSource(source, "Application");
            }
        }
    }
}
