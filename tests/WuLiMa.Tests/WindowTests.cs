/*
 * Builds the service window frmWuLiMaService on the empty data folder each test starts with, reads
 * its private controls through Get and Call, and checks the texts shown on each tab. Where a tab
 * fills itself on refresh, the test selects it and then calls RefreshCurrentViewTab by reflection.
 * The last test puts a shell script named explorer.exe first on PATH to record which folders the
 * menu items open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using GalriNix;
using WuLiServer;
using WuLiServer.AccessRules;
using Xunit;

namespace WuLiMa.Tests {
    public class WindowTests : WuLiMaTest {
        [Fact]
        public void WindowShowsItsInstanceIconAndTexts() {
            // The switch is set before the form is built because the form takes it into its title
            // and instance label; the base constructor launched without switches.
            Launch("-INSTANCENAME=A");
            var frm = Show(new frmWuLiMaService());
            Assert.EndsWith(" / A", frm.Text);
            Assert.Equal("Instanz-Name: A", Get<Label>(frm, "lblInstanceName").Text);
            Assert.Equal("Benutzerliste", Get<TabPage>(frm, "tabUserlist").Text);
            Assert.Equal("Dienst ist: Stopped", Get<Label>(frm, "lblServiceState").Text);
            Assert.NotNull(frm.Icon);
            Dispose(frm);
        }

        [Fact]
        public void LicenceManagerTabShowsTheRefusalAndItsDetails() {
            // The data folder starts empty, so no licence is found and the tab shows the refusal
            // along with the button for its details.
            var frm = Show(new frmWuLiMaService());
            Assert.Equal("Lizenzquelle: WurmKey", Get<Label>(frm, "lblLizenzQuelle").Text);
            Assert.Equal("Port Nr: " + PORT, Get<Label>(frm, "lblPortNr").Text);
            Assert.Equal("Es liegt keine Lizenz vor.", Get<Label>(frm, "lblSerNr").Text);
            Assert.Equal("Gültigkeit: abgelaufen", Get<Label>(frm, "lblExpiryInfo").Text);
            Assert.True(Get<Button>(frm, "btErweiterteFehlerinformation").Visible);

            // The details dialog sits in a private field and is shown here only to read its text
            // box, which holds one line per reason.
            var details = Show(Get<ErweiterteFehlerInformation>(frm, "m_extendedErrorInfo"));
            Assert.Equal(new[] { "Es liegt keine Lizenz vor.", "Es ist kein Wurm-Key angeschlossen." }, Get<TextBox>(details, "txtErrorText").Lines);
            Assert.Equal("&Schließen", Get<Button>(details, "btClose").Text);
            Dispose(frm);
        }

        [Fact]
        public void LicenceDetailsTabNamesTheRuleColumnsAndTakesTheExpiryFromTheBroker() {
            var frm = Show(new frmWuLiMaService());
            var expiry = Get<Label>(frm, "LicenceExpiresInfoLabel");
            // Cleared first, so the assertion proves that the refresh wrote the text.
            expiry.Text = string.Empty;
            Get<TabControl>(frm, "tabControl").SelectedTab = Get<TabPage>(frm, "tabLicenceDetails");
            Call(frm, "RefreshCurrentViewTab");

            Assert.Equal("Lizenz gültig bis: unbekannt", expiry.Text);
            DataGridViewColumnCollection columns = Get<DataGridView>(frm, "dgvRulesList").Columns;
            Assert.Equal(new[] { "Software", "Anzahl Lizenzen", "Aktive Sitzungen" }, columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
            Dispose(frm);
        }

        [Fact]
        public void UserListTabShowsTheSavedSessionsOpenOnesFirst() {
            var rule = new SoftwareAccessRule { SoftwareIdentifier = "CAD", MaxInstances = 2 };
            var saved = new LicenceUserList {
                new LicenceUser { Name = "old", IP = "::1", PortNr = 1, LogInTime = DateTime.Today, LogOutTime = DateTime.Today.AddHours(1), AccessRule = rule },
                new LicenceUser { Name = "open", IP = "::1", PortNr = 2, LogInTime = DateTime.Today, AccessRule = rule },
                new LicenceUser { Name = "new", IP = "::1", PortNr = 3, LogInTime = DateTime.Today, LogOutTime = DateTime.Today.AddHours(2), AccessRule = rule }
            };
            // Written before the window is built, so the user list tab has saved sessions to show.
            using (var stream = File.Create(Path.Combine(LicenceManager.ApplicationDataPath, "Userlist.xml"))) {
                new XmlSerializer(typeof(LicenceUserList)).Serialize(stream, saved);
            }

            var frm = Show(new frmWuLiMaService());
            Get<TabControl>(frm, "tabControl").SelectedTab = Get<TabPage>(frm, "tabUserlist");
            Call(frm, "RefreshCurrentViewTab");

            var grid = Get<DataGridView>(frm, "dgvUserList");
            // The expected order is that of the logout sort: the open session, then new (logged
            // out at +2 h), then old (+1 h).
            Assert.Equal(new[] { "open", "new", "old" }, ((LicenceUserList)grid.DataSource).Select(u => u.Name));
            Assert.False(grid.Columns["AccessRule"].Visible);
            Assert.Equal("Anmeldezeit", grid.Columns["LogInTime"].HeaderText);
            Assert.Equal("Abmeldezeit", grid.Columns["LogOutTime"].HeaderText);
            Dispose(frm);
        }

        [Fact]
        public void GoToOpensTheDataAndApplicationDirectoriesInTheFileBrowser() {
            string bin = Path.Combine(Path.GetTempPath(), "WuLiMaTestsExplorer");
            string opened = Path.Combine(bin, "opened");
            Directory.CreateDirectory(bin);
            File.Delete(opened);
            // The fake explorer appends each call's arguments, here a folder path, as one line to
            // the file opened.
            File.WriteAllText(Path.Combine(bin, "explorer.exe"), "#!/bin/sh\necho \"$@\" >> " + opened + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "explorer.exe")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // The colon-separated prefix puts the fake first; this needs a Unix-like system where
            // chmod and sh exist.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try {
                var frm = Show(new frmWuLiMaService());
                Get<ToolStripMenuItem>(frm, "dataDirectoryToolStripMenuItem").PerformClick();
                Get<ToolStripMenuItem>(frm, "applicationDirectoryToolStripMenuItem").PerformClick();
                // The launched processes run on their own, so this waits up to 50 × 100 ms = 5 s
                // until both lines are written.
                for (int i = 0; i < 50 && (!File.Exists(opened) || File.ReadAllLines(opened).Length < 2); i++) Thread.Sleep(100);
                string[] expected = { LicenceManager.ApplicationDataPath, Path.GetDirectoryName(typeof(frmWuLiMaService).Assembly.Location) };
                // Both sides are sorted because the two processes may write in either order.
                Assert.Equal(expected.OrderBy(p => p), File.ReadAllLines(opened).OrderBy(p => p));
                Dispose(frm);
            } finally {
                // PATH is restored even when an assertion fails, so later tests don't pick up the
                // fake explorer.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }
    }
}
