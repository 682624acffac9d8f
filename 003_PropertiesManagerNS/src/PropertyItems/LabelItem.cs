/*
 * Gives a property that holds nested properties a row with an empty label, and exposes the nested
 * properties as a sub collection through getChoice. One constructor parses the value of an
 * ObjectProperty into that collection. The other adds the contained properties of a
 * PropertyContainerProperty as they are. In both cases, changes in the sub collection are
 * forwarded to the owning collection's subCollectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EnvironmentVariables;
using PropertiesManagerNS.GUIElements;

namespace PropertiesManagerNS.PropertyItems
{
    internal class LabelItem : AbstractPropertyItem, ISubCollectionAble
    {
        private Label l;
        private PropertiesCollection c;
        private AMetaProperty prop;
        private bool _showSubCollections = true;

        /// <summary>
        /// Passes a null description to the base class, so getDescription returns null for this
        /// item.
        /// </summary>
        public LabelItem(ObjectProperty o, PropertiesCollection parent, SoftwareVersionType softwareVersion, bool editable, bool showSubCollections, IComparable sortingKey) : base(null, softwareVersion, editable, sortingKey)
        {
            c = new PropertiesCollection(softwareVersion, "", "", editable);
            l = new Label();
            l.Text = "";
            prop = o;
            _showSubCollections = showSubCollections;
            c.ValueChanged += parent.subCollectionChanged;
            PropertiesCollection.parse(o.get(), c);
        }

        public LabelItem(PropertyContainerProperty m, PropertiesCollection parent, SoftwareVersionType softwareVersion, bool editable, bool showSubCollections, IComparable sortingKey) : base(null, softwareVersion, editable, sortingKey)
        {
            c = new PropertiesCollection(softwareVersion, "", "", editable);
            l = new Label();
            l.Text = "";
            prop = m;
            _showSubCollections = showSubCollections;
            c.ValueChanged += parent.subCollectionChanged;
            // The value is cast to IEnumerable<IProperty>; a value of any other type makes this
            // cast throw InvalidCastException.
            c.AddRange((IEnumerable<IProperty>)m.get());
        }

        public override IProperty getProperty()
        {
            return prop;
        }

        public override Control getControlElement()
        {
            return l;
        }

        /// <summary>
        /// Returns the label text, which is always the empty string set in the constructors.
        /// </summary>
        public override object get()
        {
            return l.Text;
        }

        /// <summary>
        /// Always returns the collection built in the constructor, even when it holds no
        /// properties.
        /// </summary>
        public PropertiesCollection getChoice()
        {
            return c;
        }

        public override string getName()
        {
            return (prop.getName());
        }

        public override bool visible(SoftwareVersionType softwareVersion)
        {
            return prop.isVisible(softwareVersion);
        }

        public override bool enabled(SoftwareVersionType softwareVersion)
        {
            return prop.isVisible(softwareVersion);
        }

        public override void Dispose()
        {
            if (l != null)
            {
                l.Dispose();
                l = null;
                this.prop.clearEventHandler();
            }
        }
    }
}
