using EnvironmentVariables;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace GuiTemplates.VersionedContextMenuControls
{
    /// <summary>
    /// A menu item that needs a minimum edition; it may carry a keyboard shortcut (a key with
    /// Ctrl, Shift and Alt as given).
    /// </summary>
    public class VersionedMenuItem : RadMenuItem
    {
        public VersionedMenuItem(string text, SoftwareVersionType minimumVersion = SoftwareVersionType.Undefined, Keys keyboardShortcut = Keys.None, bool control = false, bool shift = false, bool alt = false)
            : base(text)
        {
            MinimumVersion = minimumVersion;
            Shortcut = keyboardShortcut | (control ? Keys.Control : Keys.None) | (shift ? Keys.Shift : Keys.None) | (alt ? Keys.Alt : Keys.None);
            if (keyboardShortcut != Keys.None)
            {
                HintText = new KeysConverter().ConvertToString(Shortcut);
            }
        }

        public SoftwareVersionType MinimumVersion { get; private set; }

        public Keys Shortcut { get; private set; }
    }

    /// <summary>
    /// A context menu for one edition: it takes only the items that edition may use.
    /// </summary>
    public class VersionedContextMenu : RadContextMenu
    {
        private readonly SoftwareVersionType version;

        public VersionedContextMenu(SoftwareVersionType version)
        {
            this.version = version;
        }

        public bool TryAdd(VersionedMenuItem item)
        {
            if (version >= item.MinimumVersion)
            {
                Items.Add(item);
                return true;
            }
            return false;
        }
    }
}
