namespace WuLiServer.AccessRules {
    /// <summary>
    /// A software section of the licence file: how many sessions of the software may be open.
    /// </summary>
    public class SoftwareAccessRule {
        public string SoftwareIdentifier { get; set; }
        public int MaxInstances { get; set; }
    }
}
