/*
 * A page view strip item with a small grey second text line under the page title. FileNameLabel
 * sets that line and switches the page's image and text to top-left alignment when it has text and
 * to middle-left when it is empty. Measuring widens the item to the longer of the two lines plus
 * margins, and arranging places the second line at a fixed offset inside the item.
 */
using System;
using Telerik.WinControls.UI;
using Telerik.WinControls;
using System.Drawing;
using System.Windows.Forms;

namespace GuiTemplates
{
    /// <summary>
    /// Adds FileNameLabel element to RadPageViewStripItem
    /// SOURCE: http://www.telerik.com/support/forums.aspx?g=posts&t=28669
    /// </summary>
    public class RadPageViewDoubleLinedItem : RadPageViewStripItem
    {
        RadLabelElement secondLine;
        protected override void CreateChildElements()
        {
            base.CreateChildElements(); 
            secondLine = new RadLabelElement();
            secondLine.Font = new Font(secondLine.Font.FontFamily, 7);
            secondLine.ForeColor = Color.Gray;
            secondLine.TextAlignment = ContentAlignment.TopLeft;
            secondLine.Text = "";
            secondLine.Margin = new Padding(5, 10, 0, 0);
            // Mouse input on the label is passed on to the strip item, so clicks on the second
            // line reach the tab.
            secondLine.NotifyParentOnMouseInput = true;   
            
            // The minimum size keeps room for the line even while its text is empty.
            secondLine.MinSize = new Size(10, 12);            

            secondLine.Margin = new Padding(17, 10, 0, 0);            
            
            this.Children.Add(secondLine);
        }

        public string FileNameLabel
        {
            get
            {
                return secondLine.Text;
            }
            set
            {
                // value must be non-null, since Equals is called on it; an equal text leaves both
                // the text and the alignment unchanged.
                if (!value.Equals(secondLine.Text))
                {
                    secondLine.Text = value;
                    if (String.IsNullOrEmpty(value))
                    {
                        this.Page.ImageAlignment = ContentAlignment.MiddleLeft;
                        this.Page.TextAlignment = ContentAlignment.MiddleLeft;
                    }
                    else
                    {
                        this.Page.ImageAlignment = ContentAlignment.TopLeft;
                        this.Page.TextAlignment = ContentAlignment.TopLeft;
                    }
                }
            }
        }

        protected override Type ThemeEffectiveType
        {
            get
            {
                // The theme treats this item as a plain RadPageViewStripItem, so existing strip
                // item styles apply to it.
                return typeof(RadPageViewStripItem);
            }
        }

        protected override SizeF MeasureOverride(SizeF availableSize)
        {
            SizeF desired = base.MeasureOverride(availableSize);

            Size textSize = TextRenderer.MeasureText(this.Text, this.Font);
            Size noTeamSize = TextRenderer.MeasureText(secondLine.Text, secondLine.Font);
            // Example: a 60-pixel title and an 80-pixel second line with the 17-pixel left margin
            // give 80 + 17 + 0 + 50 = 147; the height comes from the base measurement.
            return new SizeF(Math.Max(textSize.Width, noTeamSize.Width) + secondLine.Margin.Left +
                secondLine.Margin.Right + 50, desired.Height);
        }

        protected override SizeF ArrangeOverride(SizeF finalSize)
        {
            base.ArrangeOverride(finalSize);

            // With margins 17, 10, 0, 0 this places the line at (19, 9), as wide as the item minus
            // 19 and half as high.
            PointF newLocation = new PointF(secondLine.Margin.Left - secondLine.Margin.Right + 2,
                secondLine.Margin.Top - secondLine.Margin.Bottom - 1);
            SizeF newSize = new SizeF(finalSize.Width - newLocation.X, finalSize.Height / 2);
            secondLine.Arrange(new RectangleF(newLocation, newSize));
            return finalSize;
        }
    }
}
