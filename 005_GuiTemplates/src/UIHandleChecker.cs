/*
 * Checks the process's count of USER objects every ten seconds, using the Win32 GetGuiResources
 * call. When the count exceeds 9200, it stops checking and shows a single error dialog over the
 * given parent control.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Telerik.WinControls;

namespace GuiTemplates {
    public class UIHandleChecker {
        [DllImport("User32", EntryPoint = "GetGuiResources")]
        private static extern int GetGuiResources(System.IntPtr hProcess, int uiFlags);

        private Timer checkTimer = new Timer();

        /// <summary>
        /// Blocks a second dialog; by the time it is set, the timer has already been stopped.
        /// </summary>
        private bool warningShown = false;
        private Control parent;

        /// <summary>
        /// The timer starts here, so checking begins as soon as an instance exists.
        /// </summary>
        public UIHandleChecker(Control parent) {
            this.parent = parent;
            checkTimer.Interval = 10000;
            checkTimer.Tick += CheckTimer_Tick;
            checkTimer.Start();
        }

        private void CheckTimer_Tick(object sender, System.EventArgs e) {
            // Stopping before the modal dialog opens prevents further ticks while it is shown and
            // afterwards.
            if (countUserObjects() > 9200) {
                checkTimer.Stop();
                throwWarning();
            }
        }

        private void throwWarning() {
            if (!warningShown) {
                RadMessageBox.Show(parent, "The software is close to the maximum number of UI handles allowed by the operating system!\nWe recommend you safe your work and continue in a new instance of the application.", "UI Handles Critical", MessageBoxButtons.OK, RadMessageIcon.Error);
                warningShown = true;
            }
        }

        /// <summary>
        /// Static, so other code can read the count without a checker; the Process object is
        /// disposed after the query.
        /// </summary>
        public static int countUserObjects() {
            using (Process p = Process.GetCurrentProcess()) {
                try {
                    return System.Convert.ToInt32(GetGuiResources(p.Handle, 1)); // 1 = Count of USER objects
                } catch (System.TypeLoadException) {
                    return 0; // no User32 (Mono on Linux): there is no USER-object quota to near
                }
            }
        }
    }
}
