using System;
using System.IO;
using System.Net;
using WuLiServer.AccessRules;
using WuLiServer.LicenceFile;
using WuLiTools.Extensions;

namespace WuLiServer {
    /// <summary>
    /// The licence manager: keeps the licence file from the chosen source in the data folder and
    /// runs the licence server and the web interface.
    /// </summary>
    public class LicenceManager : IDisposable {
        private static readonly log4net.ILog m_log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private const string LICENCE_FILE_NAME = "Wulima.lic";
        private Exception m_sourceException;
        private ClientServer m_clientServer;
        private WebInterface m_webInterface;

        public static string ApplicationDataPath {
            get { return WuLiTools.LannozoFolders.Instance.ApplicationDataPath; }
        }

        internal static string LicenceFilePath {
            get { return Path.Combine(ApplicationDataPath, LICENCE_FILE_NAME); }
        }

        /// <summary>
        /// Hands out a fresh copy of the saved settings, so that a caller may change it freely;
        /// setting saves it.
        /// </summary>
        public WulimaSettings WulimaSettings {
            get { return WulimaSettings.Load(); }
            set { value.Save(); }
        }

        public LicFileSource LicenceSource {
            get { return WulimaSettings.LicenceSource; }
        }

        public string SerialNumber {
            get { return WulimaSettings.SerialNumber; }
        }

        public int PortNr {
            get { return WulimaSettings.PortNr; }
        }

        public bool IsRunning {
            get { return m_clientServer != null && m_clientServer.IsRunning; }
        }

        /// <summary>
        /// LICENCE_OK only with a valid licence file; otherwise Exception says why, with the
        /// source's last refusal as its inner exception where no file came.
        /// </summary>
        public LicFileStateContainer CurrentLicFileState {
            get {
                LicFile licFile;
                return ReadLicenceFile(out licFile);
            }
        }

        /// <summary>
        /// The text of the valid licence file, empty where there is none. Without a kept licence
        /// file the source is asked first.
        /// </summary>
        public void GetLicenceInformation(out string licenceInformation) {
            if (!File.Exists(LicenceFilePath)) ForceLicenceUpdate();
            LicFile licFile;
            bool valid = ReadLicenceFile(out licFile).State == LicFileState.LICENCE_OK;
            licenceInformation = valid ? File.ReadAllText(LicenceFilePath) : string.Empty;
        }

        /// <summary>
        /// Asks the chosen source for the licence file now and keeps what it hands over. A refusal
        /// is kept for CurrentLicFileState.
        /// </summary>
        public void ForceLicenceUpdate() {
            WulimaSettings settings = WulimaSettings;
            try {
                string licenceFile;
                if (settings.LicenceSource == LicFileSource.Online) {
                    WebProxy proxy = ProxySettings.Load().CreateWebProxy();
                    licenceFile = new LannozoLicenceService.LicenceServiceClient(proxy).RequestLicenceFile(settings.SerialNumber, settings.LicenceKey);
                } else {
                    licenceFile = WurmKey.WurmKeyDevice.ReadLicenceFile();
                }
                File.WriteAllText(LicenceFilePath, licenceFile);
                m_sourceException = null;
            } catch (Exception exc) {
                m_log.Warn("No licence file from " + settings.LicenceSource + ": " + exc.Message);
                m_sourceException = exc;
            }
        }

        public LicFileExpiryInformation GetLicenceFileExpiryInformation() {
            LicFile licFile;
            if (ReadLicenceFile(out licFile).State != LicFileState.LICENCE_OK) {
                return new LicFileExpiryInformation(TimeSpan.Zero, false);
            }
            return new LicFileExpiryInformation(licFile.ValidTo.HasValue ? licFile.ValidTo.Value - DateTime.Now : TimeSpan.MaxValue, true);
        }

        /// <summary>
        /// The logout: the kept licence file is deleted and the settings are reset to their
        /// defaults.
        /// </summary>
        public void RemoveLicence() {
            File.Delete(LicenceFilePath);
            new WulimaSettings().Save();
            m_log.Info("Licence logged out.");
        }

        public void StartServer() {
            string licenceInformation;
            GetLicenceInformation(out licenceInformation);
            LicFileStateContainer state = CurrentLicFileState;
            if (state.State == LicFileState.LICENCE_OK) {
                m_log.Info("Licence check: licence valid.");
            } else {
                m_log.Warn("Licence check: " + state.State + ": " + string.Join(" / ", state.Exception.GetMessageStack()));
            }

            WulimaSettings settings = WulimaSettings;
            LicenceUserList.Instance.Load().CloseOpenSessions();
            LicenceUserList.Instance.IsServed = true;
            ClientBouncer.Instance.LetIn();
            try {
                m_clientServer = new ClientServer(this, settings.PortNr);
                m_clientServer.Start();
                m_log.Info("Licence server listens on port " + settings.PortNr + ".");
                if (settings.WebUIActive) {
                    m_webInterface = new WebInterface(this, settings.WebUIPort);
                    m_webInterface.Start();
                    m_log.Info("Web interface listens on port " + settings.WebUIPort + ".");
                }
            } catch {
                StopServer();
                throw;
            }
        }

        public void StopServer() {
            if (m_webInterface != null) m_webInterface.Stop();
            if (m_clientServer != null && m_clientServer.IsRunning) m_clientServer.Stop();
            m_webInterface = null;
            m_clientServer = null;
            LicenceUserList.Instance.IsServed = false;
        }

        public void Dispose() {
            StopServer();
        }

        /// <summary>
        /// Grants a session of the software to the client, or says in denial why not: only with a
        /// valid licence file, for a software that has a section in it, while fewer than its
        /// MaxInstances sessions are open, and not after the bouncer locked up.
        /// </summary>
        internal LicenceUser Admit(string softwareIdentifier, string userName, IPEndPoint client, out string denial) {
            if (ClientBouncer.Instance.IsLockedUp) {
                denial = "Der Lizenzserver wird beendet.";
                return null;
            }
            LicFile licFile;
            LicFileStateContainer state = ReadLicenceFile(out licFile);
            if (state.State != LicFileState.LICENCE_OK) {
                denial = state.Exception.Message;
                return null;
            }
            SoftwareAccessRule rule = licFile.Rules.Find(r => r.SoftwareIdentifier == softwareIdentifier);
            if (rule == null) {
                denial = "Die Lizenz gilt nicht für die Software '" + softwareIdentifier + "'.";
                return null;
            }
            return LicenceUserList.Instance.LogIn(rule, userName, client, out denial);
        }

        private LicFileStateContainer ReadLicenceFile(out LicFile licFile) {
            licFile = null;
            try {
                licFile = LicFile.Load(LicenceFilePath);
            } catch (Exception exc) {
                return new LicFileStateContainer(LicFileState.LICENCE_FILE_INVALID, new Exception("Die Lizenzdatei ist ungültig.", exc));
            }
            if (licFile == null) {
                return new LicFileStateContainer(LicFileState.NO_LICENCE_FILE, new Exception("Es liegt keine Lizenz vor.", m_sourceException));
            }
            if (licFile.ValidTo.HasValue && licFile.ValidTo.Value <= DateTime.Now) {
                return new LicFileStateContainer(LicFileState.LICENCE_EXPIRED, new Exception("Die Lizenz ist am " + licFile.ValidTo.Value.ToShortDateString() + " abgelaufen."));
            }
            return new LicFileStateContainer(LicFileState.LICENCE_OK, null);
        }
    }
}
