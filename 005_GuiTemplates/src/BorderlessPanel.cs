/*
 * RadPanel with zero border width and a white background; a second constructor also applies a dock
 * style.
 */
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace GuiTemplates {
    /// <summary>
    /// Guess what, it`s a radPanel with no border, simple as that
    /// </summary>
    public class BorderlessPanel : RadPanel {

        public BorderlessPanel() {
            this.PanelElement.PanelBorder.Width = 0;
            this.BackColor = Color.White;
        }

        public BorderlessPanel( DockStyle dock ) : this() { 
            Dock = dock;
        }

        /// <summary>
        /// Reports the stock RadPanel theme class name so themes style this like a plain RadPanel;
        /// the setter still passes values to the base.
        /// </summary>
        public override string ThemeClassName {
            get {
                return "Telerik.WinControls.UI.RadPanel";
            }
            set {
                base.ThemeClassName = value;
            }
        }
    }
}
