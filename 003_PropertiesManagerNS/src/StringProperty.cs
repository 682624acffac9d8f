/*
 * Plain string property stored as value, name, description and version separated by SEPERATOR.
 * parseNew builds a new property from such a line, and parse copies only the first field into an
 * existing one.
 */
using System;
namespace PropertiesManagerNS {
    /// <summary>
    /// This is the basic string Property.
    /// </summary>
    public class StringProperty : AProperty<string> {
        public StringProperty ( String v, String name,String description=null, EnvironmentVariables.SoftwareVersionType version = EnvironmentVariables.SoftwareVersionType.NONE,string sortingKey=null,
            bool deprecated=false) : base(v, name, description, version, sortingKey, deprecated) {
        }

        new internal static StringProperty parseNew(String line) {
            try {
                String[] tmp = line.Split(SEPERATOR);

                EnvironmentVariables.SoftwareVersionType version = parseVersion(tmp[3]);

                // A line with fewer than four fields throws on tmp[3] and yields null. An empty
                // description field becomes null, and sortingKey and deprecated take their
                // defaults.
                StringProperty prop = new StringProperty(tmp[0], tmp[1], (string.IsNullOrEmpty(tmp[2])) ? null : tmp[2], version );
                return prop;
            } catch (Exception) {
            }

            return null;
        }
        public override void parse(string code) {
            try {
                String[] tmp = code.Split(SEPERATOR);
                value = tmp[0];
            } catch {

            }
        }
        public override string ToString() {
            return value + SEPERATOR + name +SEPERATOR+ getDescriptionForSerialization() + SEPERATOR + version;
        }
    }
}
