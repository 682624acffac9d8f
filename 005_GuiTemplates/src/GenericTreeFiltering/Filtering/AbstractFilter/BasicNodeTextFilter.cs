/*
 * Concrete text filter on node labels that applies to every node and treats a null node or label
 * as empty text. It always allows descending, and a non-matching node can stay visible through a
 * matching descendant.
 */
using System;
using Telerik.WinControls.UI;

namespace GuiTemplates.GenericTreeFiltering.Filtering.AbstractFilter
{
    public class BasicNodeTextFilter : ATextFilter
    {
        public BasicNodeTextFilter()
            : base()
        {
        }

        public override bool dealsWithThisKindOfNode(RadTreeNode node, object value)
        {
            return true;
        }

        protected override String getSearchValue(RadTreeNode node, object value)
        {
            if (node != null && node.Text != null)
            {
                return node.Text;
            }

            return "";
        }

        public override bool allowGoDeeper(RadTreeNode node, object value)
        {
            return true;
        }

        public override bool AllowsInclusionIfAtLeastAChildFits()
        {
            return true;
        }
    }
}
