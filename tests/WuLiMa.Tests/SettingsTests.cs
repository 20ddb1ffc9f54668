/*
 * Tests the settings dialog and the proxy dialog. OK stores the entries in
 * LicenceManager.WulimaSettings, Cancel leaves them unchanged, and the dialog refuses to close
 * while a field breaks its rule. The proxy entered is the one the online licence request uses.
 */
using System.Windows.Forms;
using GalriNix;
using WuLiServer;
using WuLiServer.LicenceFile;
using Xunit;

namespace WuLiMa.Tests {
    public class SettingsTests : WuLiMaTest {
        [Fact]
        public void SettingsDialogSavesOnOkAndChangesNothingOnCancel() {
            var frm = Show(new frmWuLiMaService());
            // Sets the licence server source, serial number, key and port 20000, then confirms
            // with OK.
            WithDialog<EinstellungenWulima>(frm, () => Call(frm, "ShowSettingsDialog"), ew => {
                Get<RadioButton>(ew, "rbLizenzServer").Checked = true;
                Get<TextBox>(ew, "txtSerNr").Text = "4711";
                Get<TextBox>(ew, "txtLicenceKey").Text = "KEY";
                Get<NumericUpDown>(ew, "nudPortNr").Value = 20000;
                Get<Button>(ew, "btOK").PerformClick();
            });
            WulimaSettings saved = LicenceManager.WulimaSettings;
            Assert.Equal("4711", saved.SerialNumber);
            Assert.Equal("KEY", saved.LicenceKey);
            Assert.Equal(LicFileSource.WurmlizenzServer, saved.LicenceSource);
            Assert.Equal(20000, saved.PortNr);
            // The main window relabels its port as soon as OK is pressed.
            Assert.Equal("Port Nr: 20000", Get<Label>(frm, "lblPortNr").Text);

            // A second run changes source and port but cancels, so the values saved before must
            // remain.
            WithDialog<EinstellungenWulima>(frm, () => Call(frm, "ShowSettingsDialog"), ew => {
                Get<RadioButton>(ew, "rbWurmKey").Checked = true;
                Get<NumericUpDown>(ew, "nudPortNr").Value = 20001;
                Get<Button>(ew, "btCancel").PerformClick();
            });
            Assert.Equal(LicFileSource.WurmlizenzServer, LicenceManager.WulimaSettings.LicenceSource);
            Assert.Equal(20000, LicenceManager.WulimaSettings.PortNr);
            Dispose(frm);
        }

        [Fact]
        public void SettingsDialogStaysOpenWhileAFieldBreaksItsRule() {
            // Opened directly rather than through the main window, so only the dialog's own rules
            // decide whether it closes.
            var ew = new EinstellungenWulima { WulimaSettings = LicenceManager.WulimaSettings };
            Show(ew);
            var portNr = Get<NumericUpDown>(ew, "nudPortNr");
            var webPort = Get<NumericUpDown>(ew, "nudWebServerPort");
            var serialNumber = Get<TextBox>(ew, "txtSerNr");

            // Three states in turn keep it open: port 40000, a web port equal to the licence port,
            // and a licence server source with a key but no serial number.
            portNr.Value = 40000;
            AssertStaysOpenOnOk(ew);
            portNr.Value = PORT;
            webPort.Value = PORT;
            AssertStaysOpenOnOk(ew);
            webPort.Value = WEB_PORT;
            Get<RadioButton>(ew, "rbLizenzServer").Checked = true;
            Get<TextBox>(ew, "txtLicenceKey").Text = "KEY";
            AssertStaysOpenOnOk(ew);

            serialNumber.Text = "4711";
            // Once the serial number is filled in, OK closes and disposes the dialog.
            ew.DialogResult = DialogResult.OK;
            ew.Close();
            Assert.True(ew.IsDisposed);
        }

        private static void AssertStaysOpenOnOk(Form dialog) {
            // Closing with DialogResult OK runs the dialog's checks; if it is still Visible
            // afterwards, the close was refused.
            dialog.DialogResult = DialogResult.OK;
            dialog.Close();
            Assert.True(dialog.Visible);
        }

        [Fact]
        public void ProxyDialogKeepsItsSettingsForTheOnlineLicenceRequest() {
            // The Online source makes ForceLicenceUpdate ask the licence service, which uses the
            // stored proxy.
            LicenceManager.WulimaSettings = new WulimaSettings { LicenceSource = LicFileSource.Online, SerialNumber = "4711", LicenceKey = "KEY", PortNr = PORT };
            var ew = Show(new EinstellungenWulima { WulimaSettings = LicenceManager.WulimaSettings });
            var proxySettings = Get<Button>(ew, "btProxySettings");
            WithDialog<EinstellungenProxy>(ew, proxySettings.PerformClick, proxy => {
                Get<CheckBox>(proxy, "cbUseProxy").Checked = true;
                Get<TextBox>(proxy, "txtProxyAddress").Text = "localhost";
                Get<NumericUpDown>(proxy, "nudProxyPort").Value = 3128;
                Get<Button>(proxy, "btOK").PerformClick();
            });
            // Reopening shows the address saved by the first OK; unchecking and then cancelling
            // must not change the stored settings.
            WithDialog<EinstellungenProxy>(ew, proxySettings.PerformClick, proxy => {
                Assert.Equal("localhost", Get<TextBox>(proxy, "txtProxyAddress").Text);
                Get<CheckBox>(proxy, "cbUseProxy").Checked = false;
                Get<Button>(proxy, "btCancel").PerformClick();
            });
            Assert.True(ProxySettings.Load().UseProxy);

            LicenceManager.ForceLicenceUpdate();
            Assert.Contains("über den Proxy http://localhost:3128/", LicenceManager.CurrentLicFileState.Exception.InnerException.Message);
            ew.Dispose();
        }
    }
}
