/*
 * Styles a RadSplitContainer with light borders and one solid color, transparent by default, for
 * its splitters and panel fill. The default constructor keeps that color in place by recoloring
 * every splitter on each Invalidated event. The orientation constructors instead recolor the
 * newest splitter whenever the element's children change. The single-argument orientation
 * constructor chains to the full one with width 3 and a transparent color.
 */
using Telerik.WinControls.UI;
using Telerik.WinControls;
using System.Windows.Forms;
using System.Drawing;

namespace GuiTemplates
{
    public class SplitContainerTemplate : RadSplitContainer
    {
        /// <summary>
        /// Nullable, but never null after any constructor, since each one stores Color.Transparent
        /// when no color is given; the handlers read .Value.
        /// </summary>
        private Color? splitterColor;

        public SplitContainerTemplate () : base()
        {
            this.SplitterWidth = 3;

            this.SplitPanelElement.Border.ForeColor = TemplateColors.BORDER_LIGHT;
            this.SplitContainerElement.ForeColor = TemplateColors.BORDER_LIGHT;

            splitterColor = Color.Transparent;
                       
            this.ControlAdded += SplitContainerTemplate_ControlAdded;
            this.Invalidated += SplitContainerTemplate_Invalidated;           
        }

        public SplitContainerTemplate(System.Windows.Forms.Orientation orient, int splitterwidth = 3, Color? splitterColor = null) : base()
        {
            this.Dock = DockStyle.Fill;
            this.Orientation = orient;
            this.SplitterWidth = splitterwidth;
            // Replaces the parameter, not the field; the assignment to this.splitterColor below
            // then stores it.
            if (splitterColor == null)
            {
                splitterColor = Color.Transparent;
            }
            this.SplitPanelElement.Border.Width = 0;
            this.SplitPanelElement.Padding = new Padding(0);
            this.SplitPanelElement.Border.ForeColor = TemplateColors.BORDER_LIGHT;
            this.SplitContainerElement.ForeColor = TemplateColors.BORDER_LIGHT;
            this.splitterColor = splitterColor;
            this.SplitContainerElement.ChildrenChanged += SplitContainerElement_ChildrenChanged;
        }

        private void SplitContainerElement_ChildrenChanged(object sender, ChildrenChangedEventArgs e)
        {
            // Only the last child is checked; if it is a SplitterElement, it and the panel fill
            // get the solid color.
            if (this.SplitContainerElement.Children.Count > 0)
            {
                SplitterElement splitter = this.SplitContainerElement.Children[this.SplitContainerElement.Children.Count - 1] as SplitterElement;
                if (splitter != null)
                {
                    splitter.BackgroundFill.BackColor = splitterColor.Value;
                    splitter.BackgroundFill.GradientStyle = GradientStyles.Solid;
                    this.SplitPanelElement.Fill.BackColor = splitterColor.Value;
                    this.SplitPanelElement.Fill.GradientStyle = GradientStyles.Solid;
                }
            }
        }

        private void SplitContainerTemplate_Invalidated(object sender, InvalidateEventArgs e)
        {
            // Every child is scanned and each SplitterElement is recolored, so splitters at any
            // position are covered.
            if(this.SplitContainerElement.Children != null && this.SplitContainerElement.Children.Count > 0 && splitterColor != null)
            {
                for (int i = 0; i < this.SplitContainerElement.Children.Count; i++)
                { 
                    SplitterElement element = this.SplitContainerElement.Children[i] as SplitterElement;
                    if (element != null)
                    {
                        element.BackgroundFill.BackColor = splitterColor.Value;
                        element.BackgroundFill.GradientStyle = GradientStyles.Solid;
                        this.SplitPanelElement.Fill.BackColor = splitterColor.Value;
                        this.SplitPanelElement.Fill.GradientStyle = GradientStyles.Solid;
                    }
                }
            }
        }

        /// <summary>
        /// Same as the full constructor with width 3 and a transparent color.
        /// </summary>
        public SplitContainerTemplate(System.Windows.Forms.Orientation orient) : this(orient,3, Color.Transparent)
        {
            
        }

        private void SplitContainerTemplate_ControlAdded(object sender, ControlEventArgs e)
        {

        }
    }
}
