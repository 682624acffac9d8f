using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace EnvironmentVariables
{
    public static class FileUtil
    {
        /// <summary>
        /// Replaces every character that is not allowed in a file name (on Windows or here) by '_'.
        /// </summary>
        public static string toValidFileName(string name)
        {
            char[] invalid = Path.GetInvalidFileNameChars().Concat(new[] { '<', '>', ':', '"', '/', '\\', '|', '?', '*' }).ToArray();
            return new string(name.Select(c => invalid.Contains(c) || c < ' ' ? '_' : c).ToArray());
        }
    
        /// <summary>
        /// Tries up to n times, a second apart, to open the file exclusively; true once that works.
        /// </summary>
        public static bool waitForFileToGetAvailable(string path, int n)
        {
            for (int i = 0; i < n; i++)
            {
                try
                {
                    using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                        return true;
                }
                catch (IOException)
                {
                    Thread.Sleep(1000);
                }
            }
            return false;
        }

        /// <summary>
        /// True when a file can be written into the folder (created first when createIfMissing).
        /// </summary>
        public static bool checkDestination(string directory, bool createIfMissing)
        {
            try
            {
                if (createIfMissing)
                    Directory.CreateDirectory(directory);
                string probe = Path.Combine(directory, Guid.NewGuid().ToString() + ".tmp");
                File.WriteAllText(probe, "");
                File.Delete(probe);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Copies the folder with all files and sub-folders into the destination; false when that fails.
        /// </summary>
        public static bool CopyDirectoryWindowsNative(string source, string destination, bool overwrite)
        {
            try
            {
                foreach (string dir in Directory.GetDirectories(source, "*", SearchOption.AllDirectories))
                    Directory.CreateDirectory(Path.Combine(destination, dir.Substring(source.Length).TrimStart('/', '\\')));
                Directory.CreateDirectory(destination);
                foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
                    File.Copy(file, Path.Combine(destination, file.Substring(source.Length).TrimStart('/', '\\')), overwrite);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static string getDirectory(string file)
        {
            return Path.GetDirectoryName(file);
        }
    
        /// <summary>
        /// The folder of the started program.
        /// </summary>
        public static string getStartupPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// The last part of a file or folder path, with or without its extension.
        /// </summary>
        public static string getFileNameSimple(string path, bool withExtension)
        {
            string name = Path.GetFileName(path.TrimEnd('/', '\\'));
            return withExtension ? name : Path.GetFileNameWithoutExtension(name);
        }
    }
}
