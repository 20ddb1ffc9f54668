using System.IO;
using System.Xml.Serialization;

namespace WuLiServer {
    /// <summary>
    /// Reads and writes the XML files of the data folder. The service writes them and the window,
    /// in another process, reads them: a file is written beside its place and then moved there, so
    /// a reader never finds half of it.
    /// </summary>
    internal static class XmlFile {
        public static T Load<T>(string fileName) where T : new() {
            string path = Path.Combine(LicenceManager.ApplicationDataPath, fileName);
            if (!File.Exists(path)) return new T();
            using (var stream = File.OpenRead(path)) {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        public static void Save<T>(string fileName, T value) {
            string path = Path.Combine(LicenceManager.ApplicationDataPath, fileName);
            string newPath = path + ".new";
            using (var stream = File.Create(newPath)) {
                new XmlSerializer(typeof(T)).Serialize(stream, value);
            }
            if (File.Exists(path)) {
                File.Replace(newPath, path, null);
            } else {
                File.Move(newPath, path);
            }
        }
    }
}
