/*
 * Integer counterpart of DoubleProperty using the same six-field '¦' line: value, name,
 * description, version, min, max. parseNew creates a property from a line; parse replaces only the
 * value.
 */
using EnvironmentVariables;
using System;

namespace PropertiesManagerNS
{
    public class IntProperty : AProperty<int>
    {
        public int? min, max;

        public IntProperty(int v, string name, string description = null, SoftwareVersionType version = SoftwareVersionType.Undefined, int? min = null, int? max = null, string sortingKey = null, bool deprecated = false)
            : base(v, name, description, version, sortingKey, deprecated)
        {
            this.min = min;
            this.max = max;
        }

        internal static IntProperty parseNew(string line)
        {
            try
            {
                string[] parts = line.Split(new char[] { '¦' });
                SoftwareVersionType version = parseVersion(parts[3]);
                // int.Parse accepts only whole numbers, so a bound such as 3.5 throws and parseNew
                // returns null for the whole line.
                int? min = string.IsNullOrEmpty(parts[4]) ? new int?() : int.Parse(parts[4]);
                int? max = string.IsNullOrEmpty(parts[5]) ? new int?() : int.Parse(parts[5]);


                return new IntProperty(int.Parse(parts[0]), parts[1], string.IsNullOrEmpty(parts[2]) ? null : parts[2], version, min, max, null);
            }
            catch(Exception)
            {
                return null;
            }
        }

        public override void parse(string code)
        {
            try
            {
                string[] set = code.Split(new char[] { '¦' });
                // On a missing or non-integer first field the exception is swallowed and the old
                // value stays.
                value = int.Parse(set[0]);
            }
            catch
            {

            }
        }

        public override string ToString()
        {
            // Null bounds print as empty fields, which parseNew reads back as null, so
            // 5¦Count¦¦Undefined¦¦ round-trips.
            return value + "¦" + name + "¦" + getDescriptionForSerialization() + "¦" + version + "¦" + min + "¦" + max;
        }
    }
}
