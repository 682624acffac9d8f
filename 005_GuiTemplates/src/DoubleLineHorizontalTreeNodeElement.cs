/*
 * Tree node element whose content is the horizontal two-label content element.
 */
using System;
using Telerik.WinControls.UI;

namespace GuiTemplates {
    public class DoubleLineHorizontalTreeNodeElement : TreeNodeElement {
        protected override TreeNodeContentElement CreateContentElement() {
            return new DoubleLinedHorizonalTreeNodeContentElement();
        }

        public override void Synchronize() {
            base.Synchronize();
        }

        /// <summary>
        /// Reports TreeNodeElement so themes style this as an ordinary tree node.
        /// </summary>
        protected override Type ThemeEffectiveType {
            get {
                return typeof(TreeNodeElement);
            }
        }
    }
}
