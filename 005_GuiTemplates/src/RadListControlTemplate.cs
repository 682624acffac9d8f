/*
 * Telerik list control that gives every visual item the same padding, set through its formatting
 * event, and is themed as a plain RadListControl.
 */
using System.Windows.Forms;

using Telerik.WinControls.UI;

namespace GuiTemplates
{
    public class RadListControlTemplate : RadListControl 
    {
        /// <summary>
        /// Default padding: 4 pixels on the left, 1 on the other sides.
        /// </summary>
        private Padding itemPadding = new Padding(4, 1, 1, 1);

        public RadListControlTemplate()
            : base()
        {
            base.VisualItemFormatting += RadListControlTemplate_VisualItemFormatting;
        }

        /// <summary>
        /// Chains to the default constructor so the handler is hooked; it reads this field on each
        /// call, so the padding given here applies.
        /// </summary>
        public RadListControlTemplate(Padding itemPadding)
            : this() 
        {
            this.itemPadding = itemPadding;
        }

        private void RadListControlTemplate_VisualItemFormatting(object sender, VisualItemFormattingEventArgs args)
        {
            if (args != null && args.VisualItem != null)
            {
                // Formatting runs as items are shown, so padding set here applies to each item
                // displayed.
                args.VisualItem.Padding = new Padding(itemPadding.Left, itemPadding.Top, itemPadding.Right, itemPadding.Bottom);
            }
        }

        public override string ThemeClassName
        {
            get
            {
                return typeof(RadListControl).FullName;
            }
            set
            {
                base.ThemeClassName = value;
            }
        }
    }
}
