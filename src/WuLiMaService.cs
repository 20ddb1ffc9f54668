/*
 * Runs a licence server as a Windows service, or inside the same process for debugging through
 * Debug. OnStart merges the service arguments with the process command line into the shared launch
 * arguments. It then may wait for an online licence check through TryLicenceCheckWithDelay before
 * starting the licence manager's server. OnStop locks the client bouncer and stops the server,
 * then polls until the manager no longer reports running, disposes it and raises OnStopped. The
 * one LicenceManager field is used by start, stop, debugging and disposal alike.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.ServiceProcess;

namespace GalriNix {
    public class WuLiMaService : ServiceBase {
        private static readonly log4net.ILog m_log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The single licence manager the service controls; Debug hands this same instance to the
        /// form.
        /// </summary>
        readonly WuLiServer.LicenceManager m_licManager = new WuLiServer.LicenceManager();
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Raised from the finally block of OnStop, so subscribers are told of the stop even when
        /// stopping threw; the program's debug shutdown waits on it.
        /// </summary>
        public event EventHandler OnStopped;

        #region OnStart - OnStop

        public WuLiMaService() {
            InitializeComponent();
        }

        /// <summary>
        /// Upper bound on licence information requests in TryLicenceCheckWithDelay; at 30 s each, a
        /// non-interactive start may ask the service controller for up to 4 × 30 = 120 s extra.
        /// </summary>
        public const int MAX_WCF_TRIES_FOR_STARTUP = 4;

        /// <summary>
        /// service debugging goes here!
        /// </summary>
        public void Debug(frmWuLiMaService form) {
            // The single "noservice" argument makes OnStart skip the licence check, so the server
            // starts at once and the form then gets the running manager.
            OnStart(new string[] { "noservice" });
            form.LicenceManager = m_licManager;
        }

        /// <summary>
        /// Passes the current instance name on as "-INSTANCENAME=&lt;name&gt;", so OnStart of the
        /// started service rebuilds launch arguments for the same instance; with no name the
        /// service starts without arguments.
        /// </summary>
        internal static void StartServiceByController(ServiceController controller) {
            string instanceName = WuLiTools.Application.ApplicationContext.ApplicationLaunchArgs.InstanceName;
            if (string.IsNullOrEmpty(instanceName)) {
                controller.Start();
            } else {
                controller.Start(new[] { "-INSTANCENAME=" + instanceName });
            }
        }

        #region always needed for a service 
        // override this function and release all used resources
        private bool m_disposed = false;

        /// <summary>
        /// m_disposed guards only the licence manager, so repeated calls dispose it once; the
        /// designer container is disposed on every call with disposing true.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (!m_disposed) {
                if (disposing) {
                    if (m_licManager != null) m_licManager.Dispose();
                }

                m_disposed = true;
            }

            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        protected override void OnStart(string[] args) {
            try {
                // Union joins the service start arguments and the process command line and drops
                // duplicates, so an instance name given in either place is seen.
                string[] loadArgs = System.Environment.GetCommandLineArgs();
                WuLiTools.Application.ApplicationContext.ApplicationLaunchArgs = new WuLiTools.Application.LaunchArgs(
                    args.Union(loadArgs).ToArray(),
                    WuLiServer.WulimaConfig.Instance.EnableMultiInstanceMode);

                // When the application context reports debug, verbose mode is forced on before it
                // is logged.
                if (WuLiTools.Application.ApplicationContext.IsDebug) WuLiTools.Application.ApplicationContext.ApplicationLaunchArgs.Verbose = true;
                if (WuLiTools.Application.ApplicationContext.ApplicationLaunchArgs.Verbose) m_log.Info("Activating verbose mode.");

   				m_log.Info("Starting Service with OnStart (Instancename '" + WuLiTools.Application.ApplicationContext.ApplicationLaunchArgs.InstanceName + "').");
				// Debug passes "noservice"; without it the licence check runs first and can hold
				// up start-up while waiting for an online answer.
				if (Array.BinarySearch(args, "noservice") < 0) {
                    TryLicenceCheckWithDelay();
                }
                m_licManager.StartServer();
                if (!AutoLog) EventLog.WriteEntry("Lannozo Licence Manager: Server started successfully.", System.Diagnostics.EventLogEntryType.Information);
                m_log.Info("Lannozo Licence Manager: Server started successfully.");
            } catch (Exception exc) {
                m_log.Error("Lannozo Licence Manager: Start service exception occured: " + exc.Message);
                m_log.Error(exc);
                EventLog.WriteEntry("Lannozo Licence Manager: Start service exception occured: " + exc.Message, System.Diagnostics.EventLogEntryType.Error);
                // Rethrowing makes the start fail after the error has been written to both the log
                // and the event log.
                throw;
            }
        }

        protected override void OnStop() {
            try {
                //and stop the server, if it hadn't been stopped before
                WuLiServer.ClientBouncer.Instance.LockUp();
                m_licManager.StopServer();
                // Six polls with sleeps of 0, 200, 400, 600, 800 and 1000 ms, up to 3 s in all;
                // each poll that still finds the manager running asks the service controller for
                // 200 ms more.
                for (int i = 0; i <= 5; i++) {
                    // forces thread sleep without no performance issues I think
                    System.Threading.Thread.Sleep(i * 200);

                    // check IsRunning for the managing thread and break out if it is down
                    if (!m_licManager.IsRunning) {
                        break;
                    }
                    // request another 200 ms - this can be called multiple times during OnStop()
                    this.RequestAdditionalTime(200);
                }
                // The manager is disposed whether or not it stopped running within the polls.
                m_licManager.Dispose();
                if (!AutoLog) EventLog.WriteEntry("Lannozo Licence Manager: Service stopped", System.Diagnostics.EventLogEntryType.Information);
                m_log.Info("Lannozo Licence Manager: Service stopped");
            } catch (Exception exc) {
                m_log.Error("Lannozo Licence Manager: Exception during stop service: " + exc.Message);
                m_log.Error(exc);
                EventLog.WriteEntry("Lannozo Licence Manager: Exception during stop service: " + exc.Message, System.Diagnostics.EventLogEntryType.Error);
            } finally {
                if (OnStopped != null) {
                    OnStopped(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Returns at once when neither a serial number nor a licence key is set, and waits only
        /// for online licences; errors are logged and swallowed so the server still starts.
        /// </summary>
        protected void TryLicenceCheckWithDelay() {
            if (string.IsNullOrEmpty(m_licManager.WulimaSettings.SerialNumber) && string.IsNullOrEmpty(m_licManager.WulimaSettings.LicenceKey)) {
                return;
            }
            if (m_licManager.LicenceSource == WuLiServer.LicenceFile.LicFileSource.Online) { //only wait as long as needed for server to get up
                try {
                    // max time to wait for licence check to be finished (again for each try)
                    BasicHttpBinding basicHttpBinding = new BasicHttpBinding("LannozoLicenceService");

                    TimeSpan originalOpenTimeout = basicHttpBinding.OpenTimeout;
                    TimeSpan originalReceiveTimeout = basicHttpBinding.ReceiveTimeout;
                    TimeSpan originalSendTimeout = basicHttpBinding.SendTimeout;
                    int maxWaitInMilliSeconds = 30000;
                    try {
                        for (int i = 0; i < MAX_WCF_TRIES_FOR_STARTUP; i++) {
                            // Each try sets all three timeouts to 30 s; the saved values are put
                            // back after the loop.
                            basicHttpBinding.OpenTimeout = TimeSpan.FromMilliseconds(maxWaitInMilliSeconds);
                            basicHttpBinding.ReceiveTimeout = TimeSpan.FromMilliseconds(maxWaitInMilliSeconds);
                            basicHttpBinding.SendTimeout = TimeSpan.FromMilliseconds(maxWaitInMilliSeconds);

                            // Extra start time is requested only when not running interactively,
                            // that is, under the service controller.
                            if (!Environment.UserInteractive) {
                                RequestAdditionalTime(maxWaitInMilliSeconds);
                            }
                            string retLicenceInformation = string.Empty;
                            try {
                                m_licManager.GetLicenceInformation(out retLicenceInformation);
                            } catch (Exception exc) {
                                m_log.Error("Error in LicenceManager.GetLicenceInformation attempt " + Convert.ToString(i + 1) + ".", exc);
                                // do nothing; retry a few times
                            }
                            // A non-empty answer ends the retries; an exception or an empty answer
                            // leads to the next of at most four tries.
                            if (!string.IsNullOrEmpty(retLicenceInformation)) break;
                        }
                    } catch (Exception exc) {
                        m_log.Error(exc);
                        // everything failed - doesn't matter, we can still use the server
                    }
                    basicHttpBinding.OpenTimeout = originalOpenTimeout;
                    basicHttpBinding.ReceiveTimeout = originalReceiveTimeout;
                    basicHttpBinding.SendTimeout = originalSendTimeout;
                } catch (ConfigurationErrorsException exc) {
                    m_log.Error(exc);
                } // else use defaults
            }
        }
        #endregion

        #region ComponentDesigner
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "WuLiMaService";
        }
        #endregion
    }
}
