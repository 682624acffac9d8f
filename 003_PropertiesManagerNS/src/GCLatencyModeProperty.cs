/*
 * Enum setting for the .NET garbage collector latency mode, with Interactive as default. It offers
 * Batch, Interactive, LowLatency and SustainedLowLatency. The chosen mode is written to
 * GCSettings.LatencyMode both when loaded through parse and from the ValueChanging handler, so it
 * acts on the running process at once.
 */
using EnvironmentVariables;
using System;

namespace PropertiesManagerNS
{
    public class GCLatencyModeProperty : EnumProperty
    {
        public GCLatencyModeProperty(SoftwareVersionType version = SoftwareVersionType.Undefined, string sortingKey = null) :
            base(System.Runtime.GCLatencyMode.Interactive, ".NET GC Latency", "", version, new object[] {
                System.Runtime.GCLatencyMode.Batch,
                System.Runtime.GCLatencyMode.Interactive,
                System.Runtime.GCLatencyMode.LowLatency,
                System.Runtime.GCLatencyMode.SustainedLowLatency
            }, sortingKey)
        {
            this.ValueChanging += GCLatencyModeProperty_ValueChanging;
        }

        public override void parse(string code)
        {
            base.parse(code);
            System.Runtime.GCSettings.LatencyMode = (System.Runtime.GCLatencyMode)get();
        }

        private void GCLatencyModeProperty_ValueChanging(object sender, ValueChangingEventArgs e)
        {
            // Applied during ValueChanging, before the new value is stored in the property.
            System.Runtime.GCSettings.LatencyMode = (System.Runtime.GCLatencyMode)e.newValue;
        }

        protected override string doGetDisplayName(object o)
        {
            // Inserts spaces into the two compound names; Batch and Interactive show their enum
            // names unchanged.
            System.Runtime.GCLatencyMode propEnum = (System.Runtime.GCLatencyMode)o;
            if(propEnum == System.Runtime.GCLatencyMode.LowLatency)
            {
                return "Low Latency";
            }
            if (propEnum == System.Runtime.GCLatencyMode.SustainedLowLatency)
            {
                return "Sustained Low Latency";
            }
            return propEnum.ToString();
        }

    }
}
