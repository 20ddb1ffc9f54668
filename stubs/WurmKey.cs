// Stand-in for the driver of the Wurm-Key dongle, a device outside the project. It never finds
// a key plugged in, so no licence file ever comes from it.
using System;

namespace WurmKey {
    public static class WurmKeyDevice {
        public static string ReadLicenceFile() {
            throw new InvalidOperationException("Es ist kein Wurm-Key angeschlossen.");
        }
    }
}
