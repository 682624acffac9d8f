/*
 * A checkable menu item that keeps its construction text as a fixed key, reports each loaded
 * status through StatusLoaded, and compares by current Text.
 */
using System;
using System.Windows.Forms;

namespace ChartLib.Elements
{
    public class MonitoredCheckBoxMenuItem : ToolStripMenuItem
    {
        private readonly string key;
        public event EventHandler<bool> StatusLoaded;

        public MonitoredCheckBoxMenuItem(string text, bool checkState = false) : base(text)
        {
            Checked = checkState;
            key = text;
        }

        public void loadStatus(bool status)
        {
            // Checked is set before StatusLoaded fires, so handlers see the new state.
            Checked = status;
            if (StatusLoaded != null)
                StatusLoaded(this, status);
        }

        public string getKey() { return key; }

        public override int GetHashCode()
        {
            // Hashes the current Text, not the stored key, so renaming an item changes its hash.
            return Text.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is MonitoredCheckBoxMenuItem && Text.Equals(((MonitoredCheckBoxMenuItem)obj).Text);
        }
    }
}
