/*
 * Property holding a double with optional bounds, written and read as one line of '¦'-separated
 * fields: value, name, description, version, min, max. parseNew builds a new property from such a
 * line, while parse replaces only the value of an existing one.
 */
using EnvironmentVariables;
using System;

namespace PropertiesManagerNS
{
    public class DoubleProperty : AProperty<double>
    {
        /// <summary>
        /// Nullable bounds: null means no bound and is written as an empty field. This class stores
        /// and writes them but does not compare value against them.
        /// </summary>
        public double? min, max;

        public DoubleProperty(double v, string name, string description = null, SoftwareVersionType version = SoftwareVersionType.Undefined, double? min = null, double? max = null, string sortingKey = null, bool deprecated = false)
            : base(v, name, description, version, sortingKey, deprecated)
        {
            this.min = min;
            this.max = max;
        }

        internal static DoubleProperty parseNew(string line)
        {
            try
            {
                string[] parts = line.Split(new char[] { '¦' });
                SoftwareVersionType version = parseVersion(parts[3]);
                // An empty field gives no bound. A text Util.SafeParse cannot handle, or a line
                // with fewer than six fields, ends in the catch, and parseNew returns null.
                double? min = string.IsNullOrEmpty(parts[4]) ? new double?() : Util.SafeParse(parts[4]);
                double? max = string.IsNullOrEmpty(parts[5]) ? new double?() : Util.SafeParse(parts[5]);


                // Example: 2.5¦Gain¦¦Pro¦0¦10 gives value 2.5, name Gain, no description, version
                // Pro and bounds 0 and 10. A description of DEPRECATED marks the property
                // deprecated in the base constructor.
                return new DoubleProperty(Util.SafeParse(parts[0]), parts[1], string.IsNullOrEmpty(parts[2]) ? null : parts[2], version, min, max, null);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override void parse(string code)
        {
            try
            {
                string[] set = code.Split(new char[] { '¦' });

                // Only the first field is read; if parsing throws, the current value is kept.
                value = Util.SafeParse(set[0]);
            }
            catch
            {

            }
        }


        public override string ToString()
        {
            // Deprecated properties write DEPRECATED as description, so the flag survives a round
            // trip through parseNew.
            return value + "¦" + name + "¦" + getDescriptionForSerialization() + "¦" + version + "¦" + min + "¦" + max;
        }
    }
}
