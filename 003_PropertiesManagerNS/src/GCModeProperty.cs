/*
 * Enum setting that chooses between server and workstation garbage collection by editing the
 * gcServer element in the application's configuration file. Its value starts from
 * GCSettings.IsServerGC, and parse ignores saved text, so on load it reflects how the process was
 * started. A change is written to the file during ValueChanging. It only takes effect after a
 * restart, since the runtime picks its GC kind at startup.
 */
using EnvironmentVariables;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Telerik.WinControls;

namespace PropertiesManagerNS
{
    public class GCModeProperty : EnumProperty
    {
        /// <summary>
        /// Greedy stands for server GC (gcServer enabled) and Conservative for workstation GC; the
        /// attributes supply their display texts.
        /// </summary>
        public enum GCMode
        {
			[EnumPropertyDisplayName("Prioritize Speed", "")]
            Greedy,
			[EnumPropertyDisplayName("Prioritize Memory", "")]
			Conservative
        };

        public GCModeProperty(SoftwareVersionType version = SoftwareVersionType.Undefined, string sortingKey = null)
            : base(IsGCServerMode() ? GCMode.Greedy : GCMode.Conservative, ".NET Memory Management", "Select .NET memory management\nPrioritize Speed: Software will allocate more memory in order to process data faster.\nPrioritize Memory: Software will try to keep memory footprint as low as possible, sacrificing speed.", version, sortingKey: sortingKey)
        {
            // Removing before adding keeps the handler attached at most once.
            this.ValueChanging -= GcMode_ValueChanging;
            this.ValueChanging += GcMode_ValueChanging;
        }

        /// <summary>
        /// Get GCMode
        /// </summary>
        static bool IsGCServerMode()
        {
            return System.Runtime.GCSettings.IsServerGC;
        }

        public override void parse(string code)
        {
            // this is read only and gets loaded from the configuration file
        }

        /// <summary>
        /// Update the gc mode in the configuration file
        /// </summary>
        private void GcMode_ValueChanging(object sender, ValueChangingEventArgs e)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // A null resolver stops the XML loader from fetching external resources while
                // reading the configuration file.
                doc.XmlResolver = null;
                doc.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);

                // Conservative writes enabled="false" and Greedy writes enabled="true".
                string newMode = ((GCMode)e.newValue == GCMode.Conservative) ? "false" : "true";
                // Only gcServer elements directly under a runtime element below the root are
                // changed. If none exists, the file is saved unchanged and the restart message
                // still appears.
                foreach (XmlNode element in doc.DocumentElement)
                {
                    if (element.Name.Equals("runtime"))
                    {
                        foreach (XmlNode node in element.ChildNodes)
                        {
                            if (node.Name.Equals("gcServer"))
                            {
                                ((XmlElement)node).SetAttribute("enabled", newMode);
                            }
                        }
                    }
                }

                doc.Save(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);

                RadMessageBox.Show("The software requires a restart in order for this change to take effect!", "Restart Required", MessageBoxButtons.OK);
            }
            catch
            {
                // Any failure, such as no write access to the configuration file, cancels the
                // change so the property keeps showing the running mode.
                e.Cancel = true;
                RadMessageBox.Show("The software requires administrator privileges in order to change this setting.", "Failed", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }
    }
}
