/*
 * Boolean setting that opens a console window through Util.AllocateConsole when it is switched on,
 * both from the UI and when loaded by parse.
 */
using EnvironmentVariables;
using System;

namespace PropertiesManagerNS
{
    public class DebugConsoleProperty : BoolProperty
    {
        public DebugConsoleProperty(SoftwareVersionType version = SoftwareVersionType.Undefined, string sortingKey = null)
            :base(false, "Debug Console", "Sets the debug console active or not.\nThis property needs a restart in order to be work!", version, sortingKey: sortingKey)
        {
            this.ValueChanged += DebugConsoleProperty_ValueChanged;
        }

        /// <summary>
        /// Show the console when enabled
        /// </summary>
        private void DebugConsoleProperty_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Only the switch to true does anything; turning it off leaves an open console in
            // place.
            if ((bool)e.value)
            {
                Util.AllocateConsole();
            }
        }

        public override void parse(string code)
        {
            base.parse(code);

            if (value)
            {
                Util.AllocateConsole();
            }
        }
    }
}
