using System.IO;
using System.Linq;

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
    }
}
