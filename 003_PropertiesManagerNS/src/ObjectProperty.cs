/*
 * Object-valued property stored in one line: the ProfileSerializer text of the value, taken to end
 * at the line's last '}', followed by the name, description and version fields that
 * AMetaProperty.ToString writes.
 */
using PropertiesManagerNS.Serialization;
using System;

namespace PropertiesManagerNS {
    public class ObjectProperty : AMetaProperty {
        public ObjectProperty(object v, String name, string description = null, EnvironmentVariables.SoftwareVersionType version = EnvironmentVariables.SoftwareVersionType.NONE, IComparable sortingKey = null,
            bool deprecated = false) : base(v, name, description, version, sortingKey, deprecated) {
        }

        new internal static ObjectProperty parseNew(String line) {
            try {
                // tmp2 starts at the last '}', so after splitting, tmpt[0] is just the brace and
                // tmpt[1] to tmpt[3] are name, description and version.
                String tmp2 = line.Substring(line.LastIndexOf('}'));
                String tmp = line.Substring(0, line.LastIndexOf('}')+1);

                String[] tmpt = tmp2.Split(SEPERATOR);

                EnvironmentVariables.SoftwareVersionType version = parseVersion(tmpt[3]);

                var obj = ProfileSerializer.deserialize(tmp, null, null);


                ObjectProperty prop = new ObjectProperty( obj, tmpt[1], (string.IsNullOrEmpty(tmpt[2])) ? null : tmpt[2], version);
                return prop;
            } catch (Exception) {

            }

            return null;
        }
        /// <summary>
        /// Always returns an empty string, so the object has no text shown as its value.
        /// </summary>
        public override string getValueString() {
            return "";
        }
        public override void parse(string code) {
            try {
                object on = ProfileSerializer.deserialize(code.Substring(0, code.LastIndexOf('}') + 1), null, null);
                // A null deserialization result leaves the current value in place.
                if(on!=null) {
                    value = on;
                }
            } catch {
            }
        }

        public override bool isVisible(EnvironmentVariables.SoftwareVersionType version) {
            // A property that is itself hidden still counts as visible when its value is non-null
            // and any sub-property that PropertiesCollection.parse builds from that value is
            // visible for the given version.
            bool vis = base.isVisible(version);
            if(!vis && get()!=null) {
                vis = false;
            PropertiesCollection newColl = new PropertiesCollection(version, "", "", true);
            PropertiesCollection.parse(get(), newColl);
                if(newColl!=null) {
                    foreach(var v in newColl) {
                        vis = vis || v.isVisible(version);
                    }
                }
            }
            return vis;
        }
    }
}
