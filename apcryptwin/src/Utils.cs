using System.IO;

namespace apcryptwin
{
    /// <summary>
    /// Splits a path into the parts Form1 needs to open its dialogs and check its inputs.
    /// </summary>
    public class Utils
    {
        public bool FileExists;
        public string DirectoryName;
        public bool DirectoryExists;
        public string FileName;

        public void checkFile(string path)
        {
            FileExists = File.Exists(path);
            DirectoryName = path.Length > 0 ? Path.GetDirectoryName(path) : "";
            DirectoryExists = Directory.Exists(DirectoryName);
            FileName = Path.GetFileName(path);
        }
    }
}
