// Stand-in for the client of the maker's online licence server, which is outside the project.
// It always refuses: no licence file ever comes from it. The refusal names the proxy that the
// request was handed.
using System;
using System.Net;

namespace LannozoLicenceService {
    public class LicenceServiceClient {
        private readonly WebProxy m_proxy;

        /// <summary>
        /// proxy is null for a direct connection.
        /// </summary>
        public LicenceServiceClient(WebProxy proxy) {
            m_proxy = proxy;
        }

        public string RequestLicenceFile(string serialNumber, string licenceKey) {
            string route = m_proxy == null ? "direkt" : "über den Proxy " + m_proxy.Address;
            throw new InvalidOperationException("Der Lizenzserver hat die Anfrage für die Seriennummer '" + serialNumber + "' (" + route + ") abgelehnt.");
        }
    }
}
