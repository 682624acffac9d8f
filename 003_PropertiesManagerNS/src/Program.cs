using System;
using System.Windows.Forms;

namespace PropertiesManagerNS
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Both calls must come before any window is created; SetCompatibleTextRenderingDefault
            // throws once a control exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            DefaultSettingsSchemaManager.BuildInstance(".");
            Application.Run(new Form1());
        }
    }
}
