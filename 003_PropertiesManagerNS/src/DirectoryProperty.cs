/*
 * String property for a directory path that keeps StringProperty's value, name, description and
 * version line format. It adds a browse hook that subclasses can override.
 */
using System;
using System.Windows.Forms;

namespace PropertiesManagerNS {
    /// <summary>
    /// This property defines a directory and therefore can open up a folderbrowserdialog to select a folder
    /// </summary>
    public class DirectoryProperty : StringProperty {
        public DirectoryProperty(string v, string name, string description = null, EnvironmentVariables.SoftwareVersionType version = EnvironmentVariables.SoftwareVersionType.NONE, string sortingKey = null,
            bool deprecated = false) : base(v, name, description, version, sortingKey, deprecated) {
        }

        new internal static DirectoryProperty parseNew(String line) {
            try {
                String[] tmp = line.Split(SEPERATOR);
                EnvironmentVariables.SoftwareVersionType version = parseVersion(tmp[3]);

                // A line with fewer than four fields throws on tmp[3], and the catch returns null;
                // an empty description becomes null.
                DirectoryProperty prop = new DirectoryProperty(tmp[0], tmp[1], (string.IsNullOrEmpty(tmp[2])) ? null : tmp[2], version);
                return prop;
            } catch (Exception) {

            }

            return null;
        }

        /// <summary>
        /// Returns null here, meaning no custom function is supplied; overrides return a function
        /// that takes a Control and yields a path string.
        /// </summary>
        public virtual Func<Control, string> getCustomBrowseFunction() {
            return null;
        }
    }
}
