using System.Collections.Generic;

namespace WuLiServer {
    /// <summary>
    /// Open sessions first, then the latest logout first.
    /// </summary>
    public class LicenceUserLogOutSort : IComparer<LicenceUser> {
        public int Compare(LicenceUser x, LicenceUser y) {
            if (x.LogOutTime == y.LogOutTime) return 0;
            if (x.LogOutTime == null) return -1;
            if (y.LogOutTime == null) return 1;
            return y.LogOutTime.Value.CompareTo(x.LogOutTime.Value);
        }
    }
}
