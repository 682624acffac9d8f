/*
 * Tree node that carries a PropertiesCollection. Nodes sort by the collection's grouping key, and
 * disabling a node also grays its text.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace PropertiesManagerNS.GUIElements
{
    public class PropertyCollectionNode : RadTreeNode, IComparable<PropertyCollectionNode>
    {
        private PropertiesCollection collection;

        public PropertyCollectionNode(string name, PropertiesCollection collection)
        {
            Text = name;
            this.collection = collection;
        }

        public PropertiesCollection getCollection() { return collection; }

        public int CompareTo(PropertyCollectionNode b)
        {
            // Compares grouping keys in string order, so sorting a list of nodes puts nodes with
            // equal keys next to each other.
            return collection.getGroupingKey().CompareTo(b.collection.getGroupingKey());
        }

        public new bool Enabled
        {
            get { return base.Enabled; }

            set
            {
                base.Enabled = value;
                // The text is black when the node is enabled and gray when it is disabled.
                ForeColor = value ? System.Drawing.Color.Black : System.Drawing.Color.Gray;
            }
        }

		public string GroupingKey
		{
			get
			{
				return collection.getGroupingKey();
			}
		}
    }
}
