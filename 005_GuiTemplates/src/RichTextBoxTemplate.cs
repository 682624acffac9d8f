/*
 * A docked, borderless Courier New rich text box that can append colored text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GuiTemplates
{
    public class RichTextBoxTemplate : RichTextBox
    {     
        public RichTextBoxTemplate() : base()
        {
            this.Font = new Font("Courier New", 10);
            this.Dock = DockStyle.Fill;
            this.BorderStyle = BorderStyle.None;
            
        }

        public void AppendText(string text, Color color)
        {
            // An empty selection at the end makes SelectionColor apply to the appended text. The
            // color is reset to ForeColor afterward so later text is not colored.
            this.SelectionStart = this.TextLength;
            this.SelectionLength = 0;

            this.SelectionColor = color;
            base.AppendText(text);
            this.SelectionColor = this.ForeColor;
        }

        
    }
}
