/*
 * Shows a directory or file property as a read-only text box with a Browse link beside it, and
 * writes a chosen path back to the property only after validate accepts it. Clicking Browse uses
 * the property's custom browse function if it has one. Otherwise it opens a file dialog with the
 * property's filter for file properties, or a folder browser for the rest.
 */
using EnvironmentVariables;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GuiTemplates;
using Telerik.WinControls;
using Telerik.WinControls.UI;


namespace PropertiesManagerNS.PropertyItems
{
    internal class DirectoryPropertyItem : AbstractPropertyItem
    {

        DirectoryProperty prop;

        RadTextBox textBox = new RadTextBox();
        LinkLabelTemplate browseButton = new LinkLabelTemplate();
        RadPanel panel = new RadPanel();

        /// <summary>
        /// The text box is read-only, so the value changes only through Browse.
        /// </summary>
        public DirectoryPropertyItem(ref DirectoryProperty value, SoftwareVersionType softwareVersion, Boolean editable, IComparable sortingKey) : base(value.getDescription(), softwareVersion, editable, sortingKey)
        {
            prop = value;
            textBox.ReadOnly = true;
            browseButton.Text = "Browse...";
            browseButton.Width = 70;

            // The text box fills the panel and the link keeps a fixed 70-pixel width on the right.
            textBox.Dock = DockStyle.Fill;
            textBox.Text = prop.getDisplayName(value.get());
            browseButton.Dock = DockStyle.Right;
            browseButton.AutoSize = false;
            browseButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            panel.Controls.Add(textBox);
            panel.Controls.Add(browseButton);
            panel.Height = 20;
            panel.PanelElement.PanelBorder.Width = 0;
            browseButton.Click += browseButton_Click;
        }

        public override IProperty getProperty()
        {
            return prop;
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            Func<Control, String> cbrowse = prop.getCustomBrowseFunction();
            if (cbrowse != null)
            {
                // validate stores an accepted path itself and returns either that path or the
                // current value; the result is then stored once more.
                String s = cbrowse(browseButton);
                s = validate(s);
                prop.setFromUI(s);
            }
            else if (prop is FileProperty)
            {
                OpenFileDialog ofd = SmartFileDialog.getOpenFileDialog(prop.getName());
                ofd.Filter = ((FileProperty)prop).getFileFilter();
                if (ofd.ShowDialog(textBox.FindForm()) == DialogResult.OK)
                {
                    String s = ofd.FileName;
                    s = validate(s);
                    prop.setFromUI(s);
                }
                // The dialog is disposed after use, whatever the user chose.
                ofd.Dispose();
            }
            else if (prop != null)
            {
                String s = "";
                // Here validate alone stores the chosen folder; its return value is not used.
                if(SmartFileDialog.getFolderBrowserDialog(browseButton.FindForm(), prop.getName(), out s, description: "", showNewFolderButton:true)==DialogResult.OK)
                    s = validate(s);
            }
        }
        public override String getName()
        {
            return prop.getName();
        }

        /// <summary>
        /// A value is applied only if three things hold: the item is editable or the version is
        /// CUSTOM, the path exists (as a file for file properties, as a directory otherwise), and
        /// it contains no braces. The text box is refreshed only when setFromUI reports success.
        /// For example, an existing 'D:/data' on an editable item is stored and returned, while
        /// 'D:/{x}' returns the current value unchanged. On a locked item, a different value shows
        /// a message and is not applied.
        /// </summary>
        public String validate(String sValue)
        {
            if (prop != null)
            {
                if (editable || SOFTWAREVERSION == SoftwareVersionType.CUSTOM)
                {
                    Boolean isFile = prop is FileProperty ? File.Exists(sValue) : (prop != null ? Directory.Exists(sValue) : false);
                    if (!sValue.Contains("{") && !sValue.Contains("}") && isFile)
                    {
                        if (prop.setFromUI(sValue))
                        {
                            textBox.Text = prop.getDisplayName(sValue);
                        }
                        return sValue;
                    }
                }
                else if (sValue != prop.get())
                {
                    RadMessageBox.Show(this.getControlElement().FindForm(), "Schema is not editable!\nCreate a new schema instead.", "Permission Denied", MessageBoxButtons.OK, RadMessageIcon.Info);
                }
            }
            return prop.get();
        }

        public override Object get()
        {
            return prop.get();
        }

        public override Boolean visible(SoftwareVersionType softwareVersion)
        {
            return prop.isVisible(softwareVersion);
        }

        public override Control getControlElement()
        {
            return panel;
        }

        public override void Dispose()
        {
            // panel doubles as the disposed flag, so a second call does nothing; the property's
            // event handlers are cleared too.
            if (panel != null)
            {
                textBox.Dispose();
                browseButton.Dispose();
                panel.Dispose();
                panel = null;
                textBox = null;
                browseButton = null;
                prop.clearEventHandler();
            }
        }

    }
}
