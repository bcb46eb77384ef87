using System.IO;

namespace BTT.Tests
{
    public static class Temp
    {
        /// <summary>
        /// A fresh absolute folder path ending in a separator, as the library's callers pass.
        /// </summary>
        public static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
