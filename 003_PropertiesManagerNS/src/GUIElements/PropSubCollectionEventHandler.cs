using PropertiesManagerNS;
using PropertiesManagerNS.PropertyItems;
using System.Windows.Forms;

namespace PropertiesManagerNS.GUIElements
{
    /// <summary>
    /// In case of the deletion or adding of properties.
    /// </summary>
    /// <param name="sender">The PropertyList which was created.</param>
	public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
