/*
 * Boolean setting that can carry an attached trueObject whose sub-properties apply only while the
 * flag is true. ToString writes value, name, description and version separated by SEPERATOR, and
 * appends the serialized trueObject as a trailing field when one is attached. parseNew and parse
 * find that block between the first '{' and the last '}', deserialize it, and cut it off before
 * splitting the remaining fields.
 */
using PropertiesManagerNS.Serialization;
using System;

namespace PropertiesManagerNS {
    public class BoolProperty : AProperty<Boolean> {
        /// <summary>
        /// Object offered as the base of the sub-property collection; it may stay null, and then no
        /// sub-collection exists.
        /// </summary>
        private object trueObject;

        public BoolProperty(Boolean v, String name,String description=null, EnvironmentVariables.SoftwareVersionType version = EnvironmentVariables.SoftwareVersionType.NONE,object trueObject=null, string sortingKey=null,
            bool deprecated=false) : base(v, name, description, version, sortingKey, deprecated) {
            this.trueObject = trueObject;
        }

        new internal static BoolProperty parseNew(String line) {
            try {

                int beginblock = line.IndexOf('{');
                int endblock = line.LastIndexOf('}');
                object trueob = null;
                if (beginblock >=0 && endblock>=0) {
                    trueob = ProfileSerializer.deserialize(line.Substring(beginblock,endblock-beginblock+1), null, null);
                    // The cut ends one character before '{', which drops the SEPERATOR that
                    // ToString puts in front of the serialized block, so tmp[3] is the bare
                    // version text.
                    line = line.Substring(0,beginblock-1);
                }

                String[] tmp = line.Split(SEPERATOR);

                EnvironmentVariables.SoftwareVersionType version = parseVersion(tmp[3]);

                // Any failure, such as a bad boolean, a missing field or a deserialize error,
                // lands in the catch and yields null. sortingKey and deprecated are not part of
                // the line and get their defaults.
                BoolProperty prop = new BoolProperty(bool.Parse(tmp[0]), tmp[1], (string.IsNullOrEmpty(tmp[2])) ? null : tmp[2], version,trueob);
                return prop;
            } catch (Exception) {

            }

            return null;
        }
        public override void parse(string code) {
            try {
                int beginblock = code.IndexOf('{');
                int endblock = code.LastIndexOf('}');
                object trueob = null;
                if (beginblock >= 0 && endblock >= 0) {
                    trueob = ProfileSerializer.deserialize(code.Substring(beginblock, endblock - beginblock + 1), null, null);
                    code = code.Substring(0, beginblock - 1);
                }
                String[] tmp = code.Split(SEPERATOR);
                value = Boolean.Parse(tmp[0]);
                // A line without a serialized block keeps the trueObject already held rather than
                // clearing it.
                if (trueob!=null) {
                    trueObject = trueob;
                }
            } catch {

            }
        }
        public override string ToString() {
            string tostring = value.ToString() + SEPERATOR + name + SEPERATOR + getDescriptionForSerialization() + SEPERATOR + version;
            if (trueObject != null) {
                tostring = tostring + SEPERATOR + ProfileSerializer.serialize(trueObject);
            }
            return tostring;
        }

        public override bool hasSubCollection() {
            // Both conditions must hold: a true flag with no attached object, or an attached
            // object while the flag is false, reports no sub-collection.
            return get()&& trueObject!=null;
        }
        public override Object getBaseObjectForSubPropertiesCollection() {
            return trueObject;
        }
        public object GetTrueObject() {
            return trueObject;
        }
        public void setTrueObject(object o) {
            this.trueObject = o;
        }
    }
}
