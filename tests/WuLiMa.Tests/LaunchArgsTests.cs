/*
 * Checks that LaunchArgs honours -INSTANCENAME only when multi-instance mode is on.
 */
using WuLiTools.Application;
using Xunit;

namespace WuLiMa.Tests {
    public class LaunchArgsTests {
        [Fact]
        public void InstanceNameCountsOnlyInMultiInstanceMode() {
            // The program path and "noservice" match no switch and are skipped.
            string[] args = { "/opt/WuLiMa.exe", "-INSTANCENAME=A", "-i", "noservice" };
            Assert.Equal("A", new LaunchArgs(args, true).InstanceName);
            Assert.Null(new LaunchArgs(args, false).InstanceName);
            // With the instance name refused, -i still parses.
            Assert.True(new LaunchArgs(args, false).InstallService);
            Assert.False(new LaunchArgs(args, false).UninstallService);
        }
    }
}
