/*
 * Directory setting that validates paths both on load and on change. parse keeps the previous
 * value when the loaded path is null, cannot be created, or lacks write permission. On a UI change
 * the ValueChanging handler runs a chain of checks, each only if nothing before it cancelled.
 * First come the IsNewLocationValid subscribers, then the write-permission test, then an optional
 * offer to copy the old folder's contents. With requiresRestart set, every accepted change shows a
 * restart notice.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using EnvironmentVariables;

namespace PropertiesManagerNS
{
    /// <summary>
    /// Fancy folder browser
    /// </summary>
    public class FancyDirectoryProperty : DirectoryProperty
    {
        /// <summary>
        /// Hides the base class event of the same name. Subscribers get the ValueChangingEventArgs
        /// first and reject a path by setting Cancel.
        /// </summary>
        public new event EventHandler<ValueChangingEventArgs> IsNewLocationValid;

        private bool checkWritingPermission, askForSourceCopy;

        public FancyDirectoryProperty(string v, string name, bool checkWritingPermission = false, bool withSourceCopy = false, bool requiresRestart = false, string description = null, SoftwareVersionType version = SoftwareVersionType.Undefined, string sortingKey = null, bool deprecated = false)
            : base(v, name, description, version, sortingKey, deprecated)
        {
            this.checkWritingPermission = checkWritingPermission;
            this.askForSourceCopy = withSourceCopy;

            this.ValueChanging += FancyDirectoryProperty_ValueChanging;
            if (requiresRestart)
            {
                ValueChanged += pathChangedThatRequiresARestart;
            }
        }
        
        public override void parse(string code)
        {
            // Remembered so that a rejected loaded path falls back to the value held before
            // parsing.
            string oldValue = value;

            base.parse(code);

            if (value == null)
            {
                // file was different, parse failed??? just use default value
                value = oldValue;
                return;
            }
            else if (!System.IO.Directory.Exists(value))
            {
                // really just try to create the folder
                try
                {
                    // A missing folder is created. The checks form one if-else chain, so a folder
                    // created here is not also tested for write permission.
                    System.IO.Directory.CreateDirectory(value);
                }
                catch
                {
                    value = oldValue;
                }
            }
            else if(checkWritingPermission && !FileUtil.checkDestination(value, true))
            {
                // no writing permission
                value = oldValue;
            }
        }

        private void FancyDirectoryProperty_ValueChanging(object sender, ValueChangingEventArgs e)
        {
            if (IsNewLocationValid != null)
            {
                // check additional criteria
                IsNewLocationValid(sender, e);
            }
            // e.newValue is converted with ToString, so it is expected to hold the path text.
            if (!e.Cancel && checkWritingPermission)
            {
                // check for writing permission
                bool failed = !FileUtil.checkDestination(e.newValue.ToString(), true);
                e.Cancel = failed;
                if (failed)
                {
                    RadMessageBox.Show("It appears like you do not have writing permission for the selected directory!", "Change Directory", MessageBoxButtons.OK, RadMessageIcon.Error);
                }
            }
            if (!e.Cancel && askForSourceCopy)
            {
                // do a copy
                DialogResult result = RadMessageBox.Show("Do you want to copy all files and folders to the new location?\nFiles from the original location will not be removed.", "Copy Directory", MessageBoxButtons.YesNoCancel, RadMessageIcon.Question);
                // Yes copies the folder and cancels the change if the copy fails. No changes the
                // path without copying. Cancel keeps the old path.
                if (result == DialogResult.Yes)
                {
                    // copy the directory
                    e.Cancel = !FileUtil.CopyDirectoryWindowsNative(e.oldValue.ToString(), e.newValue.ToString(), false);
                }
                else if (result == DialogResult.Cancel)
                {
                    // cancel
                    e.Cancel = true;
                }
            }
        }

        private void pathChangedThatRequiresARestart(object sender, ValueChangedEventArgs e)
        {
            // ValueChanged is also raised for vetoed changes with Cancelled set, so the notice
            // appears only for applied ones.
            if (!e.Cancelled)
            {
                RadMessageBox.Show("Software requires a restart in order for this change to take effect!", "Notification", MessageBoxButtons.OK, RadMessageIcon.Info);
            }
        }
    }
}
