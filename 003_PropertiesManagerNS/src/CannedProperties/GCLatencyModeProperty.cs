/*
 * Exposes the .NET garbage collector latency mode as a selectable setting, defaulting to
 * Interactive and offering Batch, Interactive, LowLatency and SustainedLowLatency. A ValueChanging
 * handler pushes each newly chosen value straight into GCSettings.LatencyMode. Display names add
 * spaces to the two multiword modes.
 */
using EnvironmentVariables;
using PropertiesManagerNS.CannedProperties;
using System;
using System.Runtime;

namespace PropertiesManagerNS.CannedProperties
{
    public class GCLatencyModeProperty : EnumProperty
    {
        public GCLatencyModeProperty(SoftwareVersionType version = (SoftwareVersionType)(-1), string sortingKey = null)                   
            : base(GCLatencyMode.Interactive, ".NET Memory Management", 
                  "Select .NET memory management\nPrioritize Speed: Software will allocate more memory in order to process data faster.\nPrioritize Memory: Software will try to keep memory footprint as low as possible, sacrificing speed.", 
                  version, new object[] { GCLatencyMode.Batch, GCLatencyMode.Interactive, GCLatencyMode.LowLatency, GCLatencyMode.SustainedLowLatency }, sortingKey, false)
        {

            ValueChanging += GCLatencyModeProperty_ValueChanging;
        }

        private void GCLatencyModeProperty_ValueChanging(object sender, ValueChangingEventArgs e)
        {

            // GCSettings.LatencyMode is process-wide, so this changes collector behaviour for the
            // whole application, not just for this property's owner.
            GCSettings.LatencyMode = (GCLatencyMode)e.newValue;

        }


        protected override string doGetDisplayName(object o)
        {
            GCLatencyMode mode = (GCLatencyMode)o;
            switch (mode)
            {
                case GCLatencyMode.LowLatency:
                    return "Low Latency";
                case GCLatencyMode.SustainedLowLatency:
                    return "Sustained Low Latency";
                default:
                    // Batch and Interactive reach this branch and show their enum names unchanged.
                    return mode.ToString();
            }
        }
    }
}
