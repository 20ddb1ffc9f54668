using System;

namespace WuLiTools.Application {
    /// <summary>
    /// The switches of the command line: -i (install the service), -u (uninstall it), -DEBUG,
    /// -VERBOSE and, only in multi-instance mode, -INSTANCENAME=name. Other arguments, such as the
    /// path of the program or "noservice", are ignored.
    /// </summary>
    public class LaunchArgs {
        private const string INSTANCENAME_PREFIX = "-INSTANCENAME=";

        public LaunchArgs(string[] args, bool enableMultiInstanceMode) {
            foreach (string arg in args) {
                if (arg.StartsWith(INSTANCENAME_PREFIX, StringComparison.OrdinalIgnoreCase)) {
                    if (enableMultiInstanceMode) InstanceName = arg.Substring(INSTANCENAME_PREFIX.Length);
                } else if (IsSwitch(arg, "-i")) {
                    InstallService = true;
                } else if (IsSwitch(arg, "-u")) {
                    UninstallService = true;
                } else if (IsSwitch(arg, "-DEBUG")) {
                    Debug = true;
                } else if (IsSwitch(arg, "-VERBOSE")) {
                    Verbose = true;
                }
            }
        }

        public string InstanceName { get; private set; }
        public bool InstallService { get; private set; }
        public bool UninstallService { get; private set; }
        public bool Debug { get; private set; }
        public bool Verbose { get; set; }

        private static bool IsSwitch(string arg, string name) {
            return string.Equals(arg, name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
