/*
 * Title image alignment options and a handler for context-menu-item-added events.
 */
using System.Xml.Serialization;

namespace GuiTemplates
{
    public enum AboutTitleImageAlignment { Left, Right };
    public delegate void ContextMenuItemAddedEvent(object sender, ContextMenuItemAddedArgs e);
}
