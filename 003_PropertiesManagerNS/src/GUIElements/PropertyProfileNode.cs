/*
 * Tree node that carries a profile and shows its schema name, which is read once when the node is
 * created.
 */
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace PropertiesManagerNS.GUIElements
{
    public class PropertyProfileNode : RadTreeNode
    {
        private AbstractPropertiesProfile profile;

        public PropertyProfileNode(AbstractPropertiesProfile profile)
		{
            this.profile = profile;
            Text = profile.getSchemaName();
		}
        public AbstractPropertiesProfile getProfile() { return profile; }
    }
}
