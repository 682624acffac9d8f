/*
 * Telerik list view that applies one padding to each visual item through its formatting event and
 * is themed as a plain RadListView.
 */
using System.Windows.Forms;

using Telerik.WinControls.UI;

namespace GuiTemplates
{
    public class RadListViewTemplate : RadListView 
    {
        /// <summary>
        /// Default padding: 4 pixels on the left, 1 on the other sides.
        /// </summary>
        private Padding itemPadding = new Padding(4, 1, 1, 1);

        public RadListViewTemplate()
            : base()
        {
            base.VisualItemFormatting += RadListViewTemplate_VisualItemFormatting;
        }

        /// <summary>
        /// Chains to the default constructor so the handler is hooked; it reads this field on each
        /// call, so the padding given here applies.
        /// </summary>
        public RadListViewTemplate(Padding itemPadding)
            : this() 
        {
            this.itemPadding = itemPadding;
        }

        /// <summary>
        /// Skips events without a visual item, since there is nothing to pad.
        /// </summary>
        private void RadListViewTemplate_VisualItemFormatting(object sender, ListViewVisualItemEventArgs args)
        {
            if (args != null && args.VisualItem != null)
            {
                args.VisualItem.Padding = new Padding(itemPadding.Left, itemPadding.Top, itemPadding.Right, itemPadding.Bottom);
            }
        }

        /// <summary>
        /// Themes see a plain RadListView; a value set here goes to the base but the getter ignores
        /// it.
        /// </summary>
        public override string ThemeClassName
        {
            get
            {
                return typeof(RadListView).FullName;
            }
            set
            {
                base.ThemeClassName = value;
            }
        }
    }
}
