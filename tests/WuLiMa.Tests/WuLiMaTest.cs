using System;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using WuLiServer;
using WuLiTools;
using ApplicationContext = WuLiTools.Application.ApplicationContext;
using LaunchArgs = WuLiTools.Application.LaunchArgs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WuLiMa.Tests {
    /// <summary>
    /// Each test starts on an empty data folder of its own, with its own ports, launched without
    /// switches.
    /// </summary>
    public abstract class WuLiMaTest {
        protected const int PORT = 19555;
        protected const int WEB_PORT = 19556;

        protected WuLiMaTest() {
            Directory.Delete(LannozoFolders.CreateInstance("WulimaTests").ApplicationDataPath, true);
            LannozoFolders.CreateInstance("WulimaTests");
            Launch();
            LicenceManager = new LicenceManager { WulimaSettings = new WulimaSettings { PortNr = PORT, WebUIPort = WEB_PORT } };
        }

        protected LicenceManager LicenceManager { get; }

        protected static void Launch(params string[] args) {
            ApplicationContext.ApplicationLaunchArgs = new LaunchArgs(args, true);
        }

        protected static T Get<T>(object owner, string field) {
            return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        protected static void Call(object owner, string method) {
            owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, null);
        }

        /// <summary>
        /// Shows the form and lets it handle what its start queued.
        /// </summary>
        protected static T Show<T>(T form) where T : Form {
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Ends a window without its closing questions, which need a service controller.
        /// </summary>
        protected static void Dispose(Form form) {
            ApplicationContext.ApplicationEventBroker.Unregister(form);
            form.Dispose();
        }

        /// <summary>
        /// Opens the modal dialog of type T through open, and works it with use while it is shown.
        /// </summary>
        protected static void WithDialog<T>(Form owner, Action open, Action<T> use) where T : Form {
            owner.BeginInvoke(new Action(() => {
                foreach (Form form in Application.OpenForms) {
                    if (form is T dialog) use(dialog);
                }
            }));
            open();
        }

        /// <summary>
        /// A client of the licence server: sends one request and returns the answer.
        /// </summary>
        protected static string Ask(string request) {
            using (var client = new TcpClient("127.0.0.1", PORT)) {
                var writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
                writer.WriteLine(request);
                return new StreamReader(client.GetStream()).ReadLine();
            }
        }

        protected static void AssertPortClosed(int port) {
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", port).Close());
        }
    }
}
