// Stand-in for the FlatRedBall engine: FlatRedBall.IO.FileManager - the directory content paths are relative to.
using System.IO;

namespace FlatRedBall.IO
{
    public static class FileManager
    {
        static FileManager()
        {
            // Relative to the working folder (the game is started from its output folder)
            RelativeDirectory = string.Empty;
        }

        public static string RelativeDirectory { get; set; }

        /// <summary>RelativeDirectory + path for a relative path; separators "\" and "/" both become "/".</summary>
        internal static string MakeAbsolute(string path)
        {
            string fullPath = Path.IsPathRooted(path.Replace('\\', '/')) ? path : RelativeDirectory + path;
            fullPath = fullPath.Replace('\\', '/');
            while (fullPath.Contains("//"))
            {
                fullPath = fullPath.Replace("//", "/");
            }
            return fullPath;
        }
    }
}
