/*
 * Checks two rules of LicenceUserList: the order LicenceUserLogOutSort gives, and that LogIn
 * refuses a session once a software's MaxInstances are taken, returning null with a German reason
 * through its out parameter, until a LogOut frees a slot.
 */
using System;
using System.Linq;
using System.Net;
using WuLiServer;
using WuLiServer.AccessRules;
using Xunit;

namespace WuLiMa.Tests {
    public class UserListTests : WuLiMaTest {
        [Fact]
        public void LogOutSortPutsOpenSessionsFirstThenTheLatestLogout() {
            var list = new LicenceUserList {
                new LicenceUser { Name = "early", LogOutTime = DateTime.Today },
                new LicenceUser { Name = "open" },
                new LicenceUser { Name = "late", LogOutTime = DateTime.Today.AddHours(1) }
            };
            // A user without LogOutTime counts as still logged in and comes first; closed sessions
            // follow with the latest logout first, so late (+1 h) comes before early.
            list.Sort(new LicenceUserLogOutSort());
            Assert.Equal(new[] { "open", "late", "early" }, list.Select(u => u.Name));
        }

        [Fact]
        public void SessionsOfASoftwareStayBelowMaxInstances() {
            var list = new LicenceUserList();
            var rule = new SoftwareAccessRule { SoftwareIdentifier = "CAD", MaxInstances = 1 };
            var client = new IPEndPoint(IPAddress.Loopback, 40000);
            string denial;
            LicenceUser alice = list.LogIn(rule, "alice", client, out denial);
            Assert.NotNull(alice);
            Assert.Null(list.LogIn(rule, "bob", client, out denial));
            Assert.Equal("Alle 1 Lizenzen der Software 'CAD' sind vergeben.", denial);

            list.LogOut(alice);
            Assert.NotNull(list.LogIn(rule, "bob", client, out denial));
        }
    }
}
