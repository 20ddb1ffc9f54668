using System;
using System.IO;

namespace WuLiTools {
    /// <summary>
    /// The program's data folder: Lannozo\name under the common application data folder. Main
    /// creates it before anything reads or writes there.
    /// </summary>
    public class LannozoFolders {
        private LannozoFolders(string name) {
            ApplicationDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lannozo", name);
            Directory.CreateDirectory(ApplicationDataPath);
        }

        public static LannozoFolders Instance { get; private set; }

        public string ApplicationDataPath { get; }

        public static LannozoFolders CreateInstance(string name) {
            Instance = new LannozoFolders(name);
            return Instance;
        }
    }
}
