/*
 * Drives the licence server through each way it is started: the service controller, the debug
 * window and LicenceManager directly. It also covers the web page, the logout reset and the
 * installer's naming. Each test checks what the port answers, or that it is closed, after every
 * start and stop.
 */
using System;
using System.Linq;
using System.Net;
using System.ServiceProcess;
using System.Windows.Forms;
using GalriNix;
using WuLiServer;
using WuLiServer.LicenceFile;
using Xunit;

namespace WuLiMa.Tests {
    public class ServiceTests : WuLiMaTest {
        /// <summary>
        /// The answer to a well-formed request while no licence file could be read.
        /// </summary>
        private const string NO_LICENCE = "DENIED: Es liegt keine Lizenz vor.";

        /// <summary>
        /// The service as the service controller drives it.
        /// </summary>
        private class ControlledService : WuLiMaService {
            /// <summary>
            /// Exposes the protected OnStart and OnStop the way the service controller calls them.
            /// </summary>
            public void Start() {
                OnStart(new string[0]);
            }

            public void StopByController() {
                OnStop();
            }
        }

        [Fact]
        public void ServiceStartsTheServerOnItsPortAndStopsIt() {
            var service = new ControlledService();
            bool stopped = false;
            // Set by the service when it has stopped, so the test can see that OnStop went through
            // to the end.
            service.OnStopped += (sender, e) => stopped = true;
            service.Start();
            Assert.Equal(NO_LICENCE, Ask("CAD;alice"));

            service.StopByController();
            Assert.True(stopped);
            AssertPortClosed(PORT);
        }

        [Fact]
        public void DebugWindowStartsAndStopsTheServerInItsProcess() {
            Launch("-DEBUG");
            var frm = new frmWuLiMaService();
            var service = new WuLiMaService();
            service.Debug(frm);
            // OnStart reads the switches again from the command line, which holds -DEBUG only in
            // the program's own process.
            Launch("-DEBUG");
            Show(frm);
            // Opens the service tab that holds the state label.
            Get<TabControl>(frm, "tabControl").SelectedTab = Get<TabPage>(frm, "tabService");
            var state = Get<Label>(frm, "lblServiceState");
            Assert.Equal("Dienst ist: Running", state.Text);
            Assert.Equal(NO_LICENCE, Ask("CAD;alice"));

            Get<Button>(frm, "btStop").PerformClick();
            // The label is read only on btUpdate, so it is refreshed after each stop and start.
            Get<Button>(frm, "btUpdate").PerformClick();
            Assert.Equal("Dienst ist: Stopped", state.Text);
            AssertPortClosed(PORT);

            Get<Button>(frm, "btStart").PerformClick();
            Get<Button>(frm, "btUpdate").PerformClick();
            Assert.Equal("Dienst ist: Running", state.Text);
            Assert.Equal(NO_LICENCE, Ask("CAD;alice"));

            frm.Close();
            // The window is closed first; the service's own Stop then ends the debug run and frees
            // the port.
            service.Stop();
            AssertPortClosed(PORT);
        }

        [Fact]
        public void ServerDeniesBadRequestsAndLockedUpClientsUntilItStartsAgain() {
            LicenceManager.StartServer();
            // "CAD" lacks the ";name" part, so it is refused as an invalid request.
            Assert.Equal("DENIED: Ungültige Anfrage.", Ask("CAD"));
            ClientBouncer.Instance.LockUp();
            // After LockUp even a well-formed request gets the shutdown answer.
            Assert.Equal("DENIED: Der Lizenzserver wird beendet.", Ask("CAD;alice"));
            LicenceManager.StopServer();
            Assert.False(LicenceManager.IsRunning);

            // A new start no longer refuses, so the lock-up lasts only until the server stops.
            LicenceManager.StartServer();
            Assert.Equal(NO_LICENCE, Ask("CAD;alice"));
            LicenceManager.StopServer();
        }

        [Fact]
        public void WebInterfaceShowsTheLicenceStateWhileTheServerRuns() {
            // The web page runs only with WebUIActive, on its own port beside the licence port.
            LicenceManager.WulimaSettings = new WulimaSettings { PortNr = PORT, WebUIPort = WEB_PORT, WebUIActive = true };
            LicenceManager.StartServer();
            string page = new WebClient { Encoding = System.Text.Encoding.UTF8 }.DownloadString("http://127.0.0.1:" + WEB_PORT + "/");
            // The localized label for the licence source, then the default WurmKey source.
            Assert.Contains("<td>Lizenzquelle</td><td>WurmKey</td>", page);
            // With no licence the status cell holds the exception message rather than a state
            // name.
            Assert.Contains("<td>Es liegt keine Lizenz vor.</td>", page);
            Assert.Contains("<th>Anmeldezeit</th>", page);

            LicenceManager.StopServer();
            // Stopping the server also closes the web page's port.
            AssertPortClosed(WEB_PORT);
        }

        [Fact]
        public void LogoutResetsTheSettingsOnlyWhileTheServiceIsStopped() {
            var settings = new WulimaSettings { SerialNumber = "4711", LicenceKey = "KEY", LicenceSource = LicFileSource.Online, PortNr = PORT };
            LicenceManager.WulimaSettings = settings;
            Launch("-DEBUG");
            var frm = new frmWuLiMaService { LicenceManager = LicenceManager };
            Show(frm);
            LicenceManager.StartServer();
            // While the server runs, the confirmed logout keeps the settings: the serial number is
            // still "4711".
            WithDialog<Form>(frm, () => Call(frm, "LizenzAbmeldung"), AnswerYes);
            Assert.Equal("4711", LicenceManager.WulimaSettings.SerialNumber);

            LicenceManager.StopServer();
            // With the server stopped, the same logout resets every setting to the defaults of a
            // new WulimaSettings.
            WithDialog<Form>(frm, () => Call(frm, "LizenzAbmeldung"), AnswerYes);
            settings = LicenceManager.WulimaSettings;
            Assert.Equal(string.Empty, settings.SerialNumber);
            Assert.Equal(LicFileSource.WurmKey, settings.LicenceSource);
            Assert.Equal(new WulimaSettings().PortNr, settings.PortNr);
            Dispose(frm);
        }

        [Fact]
        public void InstallerNamesTheServiceAfterItsInstance() {
            Launch("-i", "-INSTANCENAME=A");
            // Single also asserts that the installer holds exactly one service installer.
            ServiceInstaller installer = new ProjectInstaller().Installers.OfType<ServiceInstaller>().Single();
            Assert.Equal("WuLiMaService-A", installer.ServiceName);
            Assert.Equal("Lannozo Licence Manager - Instance: A", installer.DisplayName);
        }

        private static void AnswerYes(Form messageBox) {
            // Answers every dialog except the main window itself, so only the confirmation box
            // gets Yes.
            if (!(messageBox is frmWuLiMaService)) messageBox.DialogResult = DialogResult.Yes;
        }
    }
}
