/*
 * Tree node element that shows its node through DoubleLinedTreeNodeContentElement while reporting
 * TreeNodeElement as its theme type, so the standard tree node theme styles it.
 */
using System;

namespace GuiTemplates
{
    public class DoubleLineTreeNodeElement : Telerik.WinControls.UI.TreeNodeElement
    {

        protected override Telerik.WinControls.UI.TreeNodeContentElement CreateContentElement()
        {
            return new DoubleLinedTreeNodeContentElement();
        }

        protected override System.Type ThemeEffectiveType
        {
            get
            {
                return typeof(Telerik.WinControls.UI.TreeNodeElement);
            }
        }
        public override void Synchronize()
        {
            base.Synchronize();
        }
    }
}
