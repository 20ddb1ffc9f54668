/*
 * Serves one HTML status page over HttpListener on a background thread. The constructor registers
 * the port, and Start opens the listener before it starts the thread. Serve then answers every
 * request with the same freshly built page, whatever its path or method. Stop closes the listener,
 * which makes the pending GetContext throw so Serve returns, and then joins the thread. Each page
 * reads the LicenceManager's current settings and licence state and a clone of the shared user
 * list, so it reflects the state at the moment of the request.
 */
using System;
using System.Net;
using System.Text;
using System.Threading;
using WuLiServer.LicenceFile;
using WuLiServer.Resources;

namespace WuLiServer {
    /// <summary>
    /// The web interface: one plain HTML page on its own port with the licence source, the serial
    /// number, the licence state and the user list.
    /// </summary>
    internal class WebInterface {
        /// <summary>
        /// Read anew for every page, so changed settings or licence state show on the next request
        /// without a restart.
        /// </summary>
        private readonly LicenceManager m_licenceManager;
        private readonly HttpListener m_listener = new HttpListener();
        private Thread m_thread;

        public WebInterface(LicenceManager licenceManager, int portNr) {
            m_licenceManager = licenceManager;
            m_listener.Prefixes.Add("http://+:" + portNr + "/");
        }

        public void Start() {
            m_listener.Start();
            // As a background thread it does not keep the process alive if Stop is never called.
            m_thread = new Thread(Serve) { Name = "WebInterface", IsBackground = true };
            m_thread.Start();
        }

        public void Stop() {
            // Closing first is what frees the thread from GetContext; Join before Close would wait
            // forever.
            m_listener.Close();
            m_thread.Join();
        }

        private void Serve() {
            while (true) {
                HttpListenerContext context;
                try {
                    context = m_listener.GetContext();
                } catch (Exception) {
                    // Close ends the wait for the next request.
                    return;
                }
                byte[] page = Encoding.UTF8.GetBytes(CreatePage());
                context.Response.ContentType = "text/html; charset=utf-8";
                // The length is the byte count of the UTF-8 text, not its character count: "ü"
                // takes two bytes.
                context.Response.ContentLength64 = page.Length;
                context.Response.OutputStream.Write(page, 0, page.Length);
                context.Response.Close();
            }
        }

        private string CreatePage() {
            WulimaSettings settings = m_licenceManager.WulimaSettings;
            LicFileStateContainer state = m_licenceManager.CurrentLicFileState;
            var html = new StringBuilder("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Lannozo Licence Manager</title></head><body><h1>Lannozo Licence Manager</h1><table>");
            AppendRow(html, "td", GlobalStrings.LicenceSource, settings.LicenceSource.ToString());
            AppendRow(html, "td", GlobalStrings.SerialNumber, settings.SerialNumber);
            // Outside LICENCE_OK the row shows the message of state.Exception instead of the state
            // name.
            AppendRow(html, "td", "Status", state.State == LicFileState.LICENCE_OK ? state.State.ToString() : state.Exception.Message);
            html.Append("</table><h2>").Append(WebUtility.HtmlEncode(GlobalStrings.Userlist)).Append("</h2><table>");
            AppendRow(html, "th", GlobalStrings.Name, GlobalStrings.IP, GlobalStrings.PortNumber, GlobalStrings.Software, GlobalStrings.LogInTime, GlobalStrings.LogOutTime);
            // Walks a Clone of the shared list rather than the list itself, so the loop works on a
            // snapshot.
            foreach (LicenceUser user in (LicenceUserList)LicenceUserList.Instance.Clone()) {
                AppendRow(html, "td", user.Name, user.IP, user.PortNr.ToString(), user.AccessRule.SoftwareIdentifier, user.LogInTime.ToString(), user.LogOutTime.ToString());
            }
            return html.Append("</table></body></html>").ToString();
        }

        /// <summary>
        /// Encodes each cell, so a "&lt;" in a user name becomes "&amp;lt;" rather than markup;
        /// AppendRow(html, "th", "Name", "IP") adds
        /// "&lt;tr&gt;&lt;th&gt;Name&lt;/th&gt;&lt;th&gt;IP&lt;/th&gt;&lt;/tr&gt;".
        /// </summary>
        private static void AppendRow(StringBuilder html, string cellTag, params string[] cells) {
            html.Append("<tr>");
            foreach (string cell in cells) {
                html.Append('<').Append(cellTag).Append('>').Append(WebUtility.HtmlEncode(cell)).Append("</").Append(cellTag).Append('>');
            }
            html.Append("</tr>");
        }
    }
}
