/*
 * Exposes the machine's processors as a multi-select list and keeps the process CPU affinity in
 * step with it. The choices run from "CPU 0" to "CPU n-1", built from Util.getNumberOfProcessors.
 * When the selection is loaded by parse or changed, the selected names are turned back into
 * indexes and folded into one 64-bit value. That value goes to Util.setCPUAffinity. A
 * ValueChanging handler vetoes any change that would leave no core selected.
 */
using EnvironmentVariables;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;

namespace PropertiesManagerNS
{
    public class CPUAffinityProperty : StringMultiSelectProperty
    {
        /// <summary>
        /// With a single processor the minimum version becomes SoftwareVersionType.Pro, so
        /// isVisible shows the property only to versions at or above Pro.
        /// </summary>
        public CPUAffinityProperty(SoftwareVersionType version = SoftwareVersionType.Undefined, string sortingKey = null)
            : base(getCoresSelectionDefault(), "CPU Affinity", "Select the cores you want the software to run on.\nCPU 0 can not be unselected!",
                  getCoresSelectionDefault(), countCores() > 1 ? version : SoftwareVersionType.Pro, sortingKey)
        {
            this.ValueChanging += cpuCoresSelected_ValueChanging;
            this.ValueChanged += cpuCoresSelected_ValueChanged;
        }

        /// <summary>
        /// Set default values
        /// </summary>
        private static string[] getCoresSelectionDefault()
        {
            // Builds one name per processor index: with 4 processors this gives CPU 0 to CPU 3.
            // getSelectedCoresAssignment depends on this exact "CPU " prefix.
            List<string> availableCores = new List<string>();
            for (int i = 0; i < Util.getNumberOfProcessors(); i++)
            {
                availableCores.Add("CPU " + i);
            }
            return availableCores.ToArray();
        }

        private static int countCores()
        {
            return Util.getNumberOfProcessors();
        }

        public override void parse(string code)
        {
            base.parse(code);
            // Applies the loaded selection at once by calling the change handler directly, so the
            // affinity matches the saved setting right after loading.
            cpuCoresSelected_ValueChanged(this, new ValueChangedEventArgs(this, value));
        }

        /// <summary>
        /// Calculates the assignment
        /// </summary>
        public UInt64 getSelectedCoresAssignment()
        {
            UInt64 assignment = 0;

            foreach (object core in Selected)
            {
                // Strips the "CPU " prefix to recover the index, so "CPU 3" gives 3. A name in any
                // other form makes int.Parse throw.
                int b = int.Parse(core.ToString().Replace("CPU ", ""));

                // Each selected index is folded into the running value, which starts at zero,
                // through Util.setBSP1Flag.
                Util.setBSP1Flag(true, b, ref assignment);
            }

            return assignment;
        }

        private void cpuCoresSelected_ValueChanging(object sender, ValueChangingEventArgs e)
        {
            // newValue is expected to be an object array holding the new selection. An empty one
            // is rejected before the value is stored.
            if (((object[])e.newValue).Length == 0)
            {
                e.Cancel = true;

                RadMessageBox.Show("At least one CPU core must remain selected!", "Invalid Selection", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
            }
        }

        /// <summary>
        /// Change affinity
        /// </summary>
        private void cpuCoresSelected_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            Util.setCPUAffinity(getSelectedCoresAssignment());
        }
    }
}
