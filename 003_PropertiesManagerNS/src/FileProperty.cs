/*
 * Path property for a single file with an optional file dialog filter. It extends the directory
 * property's line by one more field that holds the filter, left empty when none is set.
 */
using System;
using System.Windows.Forms;

namespace PropertiesManagerNS {
    /// <summary>
    /// This property defines a file path with an optional file filter
    /// </summary>
    public class FileProperty : DirectoryProperty {
        String fileFilter = "";

        public FileProperty(string v, string name, string fileFilter=null , string description = null, EnvironmentVariables.SoftwareVersionType version = EnvironmentVariables.SoftwareVersionType.NONE, string sortingKey = null,
            bool deprecated = false) : base(v, name, description, version, sortingKey, deprecated) {
            // A null argument overwrites the empty-string initial value, so getFileFilter can
            // return null.
            this.fileFilter = fileFilter;
        }

        public String getFileFilter() {
            return fileFilter;
        }

        new internal static FileProperty parseNew(String line) {
            try {
                String[] tmp = line.Split(SEPERATOR);

                EnvironmentVariables.SoftwareVersionType version = parseVersion(tmp[3]);

                // The constructor takes the filter before the description, hence tmp[4] ahead of
                // tmp[2]. A line with only four fields throws on tmp[4] and returns null.
                FileProperty prop = new FileProperty(tmp[0], tmp[1], (string.IsNullOrEmpty(tmp[4])) ? null : tmp[4], (string.IsNullOrEmpty(tmp[2])) ? null : tmp[2], version);
                return prop;
            } catch (Exception) {

            }

            return null;
        }

        public override string ToString() {
            return base.ToString() + SEPERATOR + (string.IsNullOrEmpty(fileFilter) ? "" : fileFilter);
        }
    }
}
