using System.Drawing;
using Telerik.WinControls.UI;

namespace GuiTemplates
{
    /// <summary>
    /// Guess what, it`s a splitPanel with no border, simple as that
    /// </summary>
	public class BorderlessSplitPanel : SplitPanel
	{
		/// <summary>
		/// Same as BorderlessPanel but for split panels: no border, white background.
		/// </summary>
		public BorderlessSplitPanel()
		{
			this.SplitPanelElement.Border.Width = 0;
            this.BackColor = Color.White;
		}
	}	
}
