/*
 * Entry point that picks between installing, uninstalling, running with a window and running as a
 * service. Main parses the launch arguments first and sets the log4net instance suffix before its
 * first logger request. When interactive, it handles install or uninstall through the .NET
 * installer and, for a named instance, rewrites the service's binary path with sc.exe. Otherwise
 * it creates the service and either shows the form, starting the service in-process in debug mode,
 * or hands it to ServiceBase.Run, and logs the end once that returns. The stopped wait handle ties
 * the service's OnStopped event to Main's debug shutdown.
 */
using System;
using System.Linq;
using System.ServiceProcess;
using System.Configuration.Install;
using System.Windows.Forms;
using System.Reflection;
using System.Security.Principal;
using System.Threading;

namespace GalriNix {
    static class WuLiProgramm {
        static log4net.ILog m_logger;
        /// <summary>
        /// Created on first call; Main's first call comes after the instance suffix property is
        /// set.
        /// </summary>
        private static log4net.ILog GetLogger() {
            if (m_logger == null) {
                m_logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
            }
            return m_logger;
        }
        /// <summary>
        /// Starts unset and is set only by Service_OnStopped; nothing resets it, as Main stops the
        /// service at most once.
        /// </summary>
        static readonly ManualResetEvent m_serviceStoppedWaitHandle = new ManualResetEvent(false);

        private static void LogApplicationEnd() {
            var log = GetLogger();
            // Index {1} is the GUI or Service mode and {0} the process id, in the same order as
            // the start line.
            log.InfoFormat("------------------------------------------------------------ End as {1} ({0})", System.Diagnostics.Process.GetCurrentProcess().Id.ToString(), UserInteractiveToString());
        }

        private static void LogApplicationStart() {
            var log = GetLogger();
            log.InfoFormat("Start as {1} ({0}) ------------------------------------------------------------", System.Diagnostics.Process.GetCurrentProcess().Id.ToString(), UserInteractiveToString());
            log.Info( Application.ProductName + "/OS:" + Environment.OSVersion.ToString() + "/User:" + Environment.UserName + "@" + Environment.UserDomainName);
            log.Info(Assembly.GetExecutingAssembly().FullName);

            string buffer = string.Format("Enabled loggings: Fatal: {0} Error: {1} Warn: {2} Info: {3} Debug: {4}",
                log.IsFatalEnabled, log.IsErrorEnabled, log.IsWarnEnabled, log.IsInfoEnabled, log.IsDebugEnabled);
            // If Info is disabled the summary is written at Fatal, so it is still recorded when
            // only the higher levels are on.
            if (log.IsInfoEnabled) log.Info(buffer); else log.Fatal(buffer);
        }

        static void Main(string[] args) {
            bool setupMode = false;
            // Parsed before any logger is requested, because the instance name decides the log
            // suffix below.
            WuLiTools.Application.ApplicationContext.ApplicationLaunchArgs = new WuLiTools.Application.LaunchArgs(args, WuLiServer.WulimaConfig.Instance.EnableMultiInstanceMode);
            string instanceName = WuLiTools.Application.ApplicationContext.ApplicationLaunchArgs.InstanceName;
            // Log need that property for the file name of the log
            if (string.IsNullOrEmpty( instanceName )) {
                log4net.GlobalContext.Properties["log4net:LogInstanceSuffix"] = string.Empty;
            } else {
                // For example instance "A" gives the suffix ".A", and no instance gives an empty
                // suffix.
                log4net.GlobalContext.Properties["log4net:LogInstanceSuffix"] = "." + instanceName;
            }


            var log = GetLogger();

            if (UserInteractive) {
                // Setup mode for User / Admin Setup
                if (WuLiTools.Application.ApplicationContext.ApplicationLaunchArgs.InstallService) {
                    // setupMode ends Main after installing or uninstalling, so the service is not
                    // also run.
                    setupMode = true;
                    // Install with "MyService.exe -i" 
                    string exePath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    ManagedInstallerClass.InstallHelper(new[] { exePath });
                    
                    if (!string.IsNullOrEmpty(instanceName)) {
                        // A double quote in the name would break the quoted binPath of the sc.exe
                        // command, so such names are rejected and the service stays installed
                        // without an instance argument.
                        if (instanceName.Contains("\"")) {
                            log.Error("Invalid instance name, service instance not configured.");
                        } else {
                            // Execute command
                            string cmdFileName = "sc.exe";
                            // For C:\app\x.exe and instance A this gives: config "<service name>"
                            // binPath= "\"C:\app\x.exe\" -INSTANCENAME=A", so the service
                            // controller later starts the exe with that instance argument.
                            string cmdArguments = "config \"" + ProjectInstaller.GetServiceName() + "\" binPath= \"\\\"" + exePath + "\\\" -INSTANCENAME=" + WuLiTools.Application.ApplicationContext.ApplicationLaunchArgs.InstanceName + "\"";
                            log.Info("Configure service instance with command: " + cmdFileName + " " + cmdArguments);
                            var p = new System.Diagnostics.Process {
                                StartInfo = {
                                    FileName = cmdFileName,
                                    Arguments = cmdArguments
                                }
                            };
                            // sc.exe is started but not awaited, and its exit code is not checked.
                            p.Start();
                        }
                    }
                } else if (WuLiTools.Application.ApplicationContext.ApplicationLaunchArgs.UninstallService) {
                    // Uninstall with "MyService.exe -u"
                    setupMode = true;
                    string exePath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    ManagedInstallerClass.InstallHelper(new[] { "/u", exePath });
                }
            }
            if (!setupMode) {
                LogApplicationStart();
                WuLiTools.LannozoFolders.CreateInstance("Wulima");
                var service = new WuLiMaService();
				if (UserInteractive) {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    var frm = new frmWuLiMaService();

                    bool isDebug = WuLiTools.Application.ApplicationContext.IsDebug;
                    if (isDebug) {
                        try {
                            // In debug mode the service starts in this process and the form gets
                            // its licence manager; a start failure is logged and the form still
                            // opens.
                            service.Debug(frm);
                        } catch (Exception exc) {
                            log.Error(exc);
                        }
                    }
                    // Blocks until the form closes.
                    Application.Run(frm);

                    if (isDebug) {
                        // without this both GUI and service became unresponsive after closing in debug mode
                        service.OnStopped += Service_OnStopped;
                        // Stop runs on a background thread while Main waits at most 1 s for the
                        // handle set by OnStopped; as a background thread it does not keep the
                        // process alive after Main returns.
                        new Thread(new ThreadStart(service.Stop)) { Name = "service.Stop", IsBackground = true }.Start();
                        m_serviceStoppedWaitHandle.WaitOne(1000);
                        service.OnStopped -= Service_OnStopped;
                    }
                } else {
                    WuLiTools.ServiceEventLog.CreateInstance(service.ServiceName);
                    // Blocks until the service controller stops the service.
                    ServiceBase.Run(service);
                }
                LogApplicationEnd();
            }
        }

        private static void Service_OnStopped(object sender, EventArgs e) {
            m_serviceStoppedWaitHandle.Set();
        }

        /// <summary>
        /// Mono reports Environment.UserInteractive as false always: there the process is
        /// interactive unless mono-service started it, which sets ServiceBase.RunService before it
        /// calls Main.
        /// </summary>
        static bool UserInteractive {
            get {
                // The type "Mono.Runtime" exists only under Mono, so elsewhere the framework's
                // value is used as is.
                if (Type.GetType("Mono.Runtime") == null) return Environment.UserInteractive;
                // Reads the non-public static field by reflection; a null value means mono-service
                // did not start the process.
                return typeof(ServiceBase).GetField("RunService", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null) == null;
            }
        }

        static string UserInteractiveToString() {
            return UserInteractive ? "GUI" : "Service";
        }

    }
}
