/*
 * Temporary-folder setting built on FancyDirectoryProperty, with the write-permission check on and
 * no copy prompt or restart notice. Each accepted or loaded path is forwarded to TempManager as
 * the main temporary directory. While TempManager is not initialized nothing is forwarded, but the
 * property still keeps the path.
 */
using System.IO;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Xml.Serialization;
using EnvironmentVariables;
using Telerik.WinControls;

namespace PropertiesManagerNS
{
    public class TempDirectoryProperty : FancyDirectoryProperty
    {
        public TempDirectoryProperty(string v, string sortingKey = null)
            : base(v, "Temporary Directory", true, false, false, "The software requires a certain amount of hard drive space for caching temporary data (depending on the size of the experiment).\nPlease select a folder on a drive that has sufficient capacity and make sure you have write permission at this location.", sortingKey: sortingKey)
        {
            this.ValueChanged += TempDirectoryProperty_ValueChanged;
        }

        private void TempDirectoryProperty_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Vetoed changes also raise ValueChanged, so they are skipped here.
            if (!e.Cancelled)
            {
                string s = e.value.ToString();
                if (TempManager.IsInitialized)
                {
                    TempManager.SetTemporaryMainDirectory(s);
                }
            }
        }

        public override void parse(string code)
        {
            // base.parse first validates, creates or reverts the path, so TempManager receives the
            // value that was actually kept.
            base.parse(code);

            if (TempManager.IsInitialized)
            {
                TempManager.SetTemporaryMainDirectory(value);
            }
        }
    }
}
