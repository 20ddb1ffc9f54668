/*
 * Start opens the listener and a background thread that accepts connections. Each connection is
 * served on its own thread, which reads one request line, asks LicenceManager.Admit and answers.
 * If granted, that thread holds the session until the client's stream ends. m_clients tracks live
 * connections so that Stop can close them, and Stop needs an earlier Start because it joins the
 * accept thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace WuLiServer {
    /// <summary>
    /// The licence server on the port of the settings, on all addresses of the machine. A client
    /// sends one line, "software identifier;user name", and gets one line back, "GRANTED" or
    /// "DENIED: reason". A granted session stays open until the client disconnects.
    /// </summary>
    internal class ClientServer {
        private static readonly log4net.ILog m_log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private readonly LicenceManager m_licenceManager;
        private readonly TcpListener m_listener;
        /// <summary>
        /// The accept thread, every serving thread and Stop all use this list, so each access locks
        /// it.
        /// </summary>
        private readonly List<TcpClient> m_clients = new List<TcpClient>();
        private Thread m_acceptThread;

        public ClientServer(LicenceManager licenceManager, int portNr) {
            m_licenceManager = licenceManager;
            m_listener = new TcpListener(IPAddress.Any, portNr);
        }

        public bool IsRunning { get; private set; }

        public void Start() {
            m_listener.Start();
            IsRunning = true;
            m_acceptThread = new Thread(AcceptClients) { Name = "ClientServer", IsBackground = true };
            m_acceptThread.Start();
        }

        /// <summary>
        /// Closes the port and every open session.
        /// </summary>
        public void Stop() {
            m_listener.Stop();
            // Closing the connections ends the reads the serving threads are blocked in, so each
            // one reaches its finally block and logs its session out.
            lock (m_clients) m_clients.ForEach(c => c.Close());
            // This join returns because the accept thread exits once listener.Stop makes
            // AcceptTcpClient throw; the serving threads are not joined.
            m_acceptThread.Join();
            IsRunning = false;
        }

        private void AcceptClients() {
            while (true) {
                TcpClient client;
                try {
                    client = m_listener.AcceptTcpClient();
                } catch (SocketException) {
                    return;
                } catch (ObjectDisposedException) {
                    return;
                }
                lock (m_clients) m_clients.Add(client);
                new Thread(() => Serve(client)) { Name = "ClientServer.Serve", IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client) {
            LicenceUser user = null;
            try {
                var reader = new StreamReader(client.GetStream(), Encoding.UTF8);
                var writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
                // Only the first semicolon splits, so "sw;a;b" gives software "sw" and user "a;b".
                // A stream that closes before the line gives one empty element and the default
                // denial.
                string[] request = (reader.ReadLine() ?? string.Empty).Split(new[] { ';' }, 2);
                string denial = "Ungültige Anfrage.";
                if (request.Length == 2) {
                    // Admit overwrites the default denial with its own reason, and with null when
                    // it grants.
                    user = m_licenceManager.Admit(request[0], request[1], (IPEndPoint)client.Client.RemoteEndPoint, out denial);
                }
                m_log.Info("Request '" + string.Join(";", request) + "' from " + client.Client.RemoteEndPoint + ": " + (user != null ? "granted" : denial));
                writer.WriteLine(user != null ? "GRANTED" : "DENIED: " + denial);
                if (user != null) {
                    // The session lasts as long as the connection.
                    while (reader.ReadLine() != null) {
                    }
                }
            } catch (Exception exc) {
                m_log.Debug("Client connection ended: " + exc.Message);
            } finally {
                // A granted session is logged out however it ended, including through an
                // exception.
                if (user != null) LicenceUserList.Instance.LogOut(user);
                lock (m_clients) m_clients.Remove(client);
                client.Close();
            }
        }
    }
}
