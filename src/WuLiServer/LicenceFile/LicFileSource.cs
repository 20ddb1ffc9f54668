namespace WuLiServer.LicenceFile {
    /// <summary>
    /// Where the licence file comes from. Online is another name of WurmlizenzServer: the maker's
    /// online licence server, asked with serial number and licence key.
    /// </summary>
    public enum LicFileSource {
        WurmKey = 0,
        WurmlizenzServer = 1,
        Online = WurmlizenzServer
    }
}
