/*
 * Holds an ordered list of properties that make up one display group, bound to a software version
 * and an editable flag. buildUIObjectList turns each property into a UI item chosen by its runtime
 * type, and rewires the property's change event so every edit surfaces as this collection's
 * ValueChanged. makeCollectionString and buildVisibleSubNodes render the same list as text and as
 * a print tree, descending into nested settings and dropping what is hidden for the version. The
 * static parse fills a collection from the property-typed fields of any object, which is how
 * nested settings of a selected object are gathered.
 */
using CustomDataStructures;
using EnvironmentVariables;
using PropertiesManagerNS.PropertyItems;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace PropertiesManagerNS
{
    public class PropertiesCollection : IEnumerable<IProperty>
    {
        /// <summary>
        /// Raised for a change in any property that was turned into a UI item here, and for changes
        /// forwarded through subCollectionChanged.
        /// </summary>
        public event ValueChangedEventHandler ValueChanged;
        public void dispose()
        {
            // Disposes each property and then empties the list; the collection stays usable but
            // holds nothing afterwards.
            foreach (IProperty item in properties)
            {
                item.Dispose();
            }
            properties.Clear();
        }

        /// <summary>
        /// Version used for every visibility check in the text output, and handed to each UI item
        /// and nested collection.
        /// </summary>
        protected SoftwareVersionType SOFTWAREVERSION = SoftwareVersionType.INVALID;
        private bool editable = true;
        private string displayName = "";
        private string groupingKey = "";
        private List<IProperty> properties = new List<IProperty>();


        public PropertiesCollection(SoftwareVersionType softwareVersion, string displayName, string groupingKey, bool editable)
        {
            this.SOFTWAREVERSION = softwareVersion;
            this.editable = editable;
            // An empty or null grouping key falls back to the display name, so a collection built
            // with display name "Scoring" and a null key groups under "Scoring".
            if (String.IsNullOrEmpty(groupingKey))
            {
                groupingKey = displayName;
            }
            this.groupingKey = groupingKey;
            this.displayName = displayName;
        }


        /// <summary>
        /// Passes the event args on unchanged, and does nothing when no one has subscribed.
        /// </summary>
        protected virtual void OnValueChanged(ValueChangedEventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        public String getDisplayName()
        {
            return this.displayName;
        }
        public String getGroupingKey()
        {
            return this.groupingKey;
        }

        #region + Collection Functions


        public int Count()
        {
            return this.properties.Count;
        }

        public void addProperty(IProperty value)
        {
            // There is no duplicate check: adding the same property twice lists it twice.
            this.properties.Add(value);
        }

        internal void AddRange(IEnumerable<IProperty> pset)
        {
            this.properties.AddRange(pset);
        }

        internal List<PropertiesManagerNS.PropertyItems.AbstractPropertyItem> buildUIObjectList(bool showSubCollection)
        {
            List<PropertiesManagerNS.PropertyItems.AbstractPropertyItem> uiObjects = new List<PropertiesManagerNS.PropertyItems.AbstractPropertyItem>();
            foreach (IProperty para in this.properties)
            {
                var uio = getDynamicPropertyItem(para, showSubCollection);
                // Properties of a type with no matching UI item come back as null and are left
                // out, so the result may be shorter than the collection.
                if (uio != null)
                {
                    uiObjects.Add(uio);
                }
            }
            return uiObjects;
        }

        #endregion
        #region + UI objects
        private PropertiesManagerNS.PropertyItems.AbstractPropertyItem getDynamicPropertyItem(IProperty f, bool showSubCollection)
        {
            // The checks run top to bottom and the first match wins, so a type that derives from
            // another listed type has to stay above it to get its own item.
            if (f is DirectoryProperty) { DirectoryProperty value = (DirectoryProperty)f; return this.getPropertyItem(value); }
            if (f is StringParsingRuleProperty) { StringParsingRuleProperty value = (StringParsingRuleProperty)f; return this.getPropertyItem(value); }

            if (f is StringAutoFillProperty) { StringAutoFillProperty value = (StringAutoFillProperty)f; return this.getPropertyItem(value); }
            if (f is StringProperty) { StringProperty value = (StringProperty)f; return this.getPropertyItem(value); }



            if (f is DoubleProperty) { DoubleProperty value = (DoubleProperty)f; return this.getPropertyItem(value); }
            if (f is IntProperty) { IntProperty value = (IntProperty)f; return this.getPropertyItem(value); }
            if (f is BoolProperty) { BoolProperty value = (BoolProperty)f; return this.getPropertyItem(value); }

            // Object properties follow the caller's showSubCollection, whereas property containers
            // further down always show theirs.
            if (f is ObjectProperty) { ObjectProperty value = (ObjectProperty)f; return this.getLabelPropertyItem(value, showSubCollection); }
            if (f is ObjectMultiSelectProperty) { ObjectMultiSelectProperty value = (ObjectMultiSelectProperty)f; return this.getPropertyItem(value); }
            if (f is ChoiceProperty) { ChoiceProperty value = (ChoiceProperty)f; return this.getPropertyItem(value, showSubCollection); }
            if (f is EnumProperty) { EnumProperty value = (EnumProperty)f; return this.getPropertyItem(value); }
            if (f is StringChoiceProperty) { StringChoiceProperty value = (StringChoiceProperty)f; return this.getPropertyItem(value); }
            PropertyContainerProperty tp;
            if ((tp = f as PropertyContainerProperty) != null)
            {
                return this.getLabelPropertyItem(tp, true);
            }
            return null;
        }

        private PropertiesManagerNS.PropertyItems.AbstractPropertyItem getPropertyItem(StringProperty value)
        {
            // Clearing first detaches earlier subscribers, such as another collection that built
            // an item from this property, so building the list again does not stack handlers on
            // the property.
            value.clearEventHandler();
            value.ValueChangedInternal += value_ValueChanged;
            return new PropertiesManagerNS.PropertyItems.StringPropertyItem(ref value, this.SOFTWAREVERSION, this.editable, value.getSortingKey());
        }
        private PropertiesManagerNS.PropertyItems.AbstractPropertyItem getPropertyItem(StringAutoFillProperty value)
        {
            value.clearEventHandler();
            value.ValueChangedInternal += value_ValueChanged;
            return new PropertiesManagerNS.PropertyItems.StringAutofillPropertyItem(ref value, this.SOFTWAREVERSION, this.editable, value.getSortingKey());
        }

        internal PropertiesManagerNS.PropertyItems.AbstractPropertyItem getPropertyItem(DirectoryProperty value)
        {
            value.clearEventHandler();
            value.ValueChangedInternal += value_ValueChanged;
            return new PropertiesManagerNS.PropertyItems.DirectoryPropertyItem(ref value, this.SOFTWAREVERSION, this.editable, value.getSortingKey());
        }



        internal PropertiesManagerNS.PropertyItems.AbstractPropertyItem getPropertyItem(DoubleProperty value)
        {
            value.clearEventHandler();
            value.ValueChangedInternal += value_ValueChanged;
            return new PropertiesManagerNS.PropertyItems.DoublePropertyItem(ref value, this.SOFTWAREVERSION, this.editable, value.getSortingKey());
        }
        internal PropertiesManagerNS.PropertyItems.AbstractPropertyItem getPropertyItem(IntProperty value)
        {
            value.clearEventHandler();
            value.ValueChangedInternal += value_ValueChanged;
            return new PropertiesManagerNS.PropertyItems.IntPropertyItem(ref value, this.SOFTWAREVERSION, this.editable, value.getSortingKey());
        }
        internal PropertiesManagerNS.PropertyItems.AbstractPropertyItem getPropertyItem(BoolProperty value)
        {
            value.clearEventHandler();
            value.ValueChangedInternal += value_ValueChanged;
            return new PropertiesManagerNS.PropertyItems.BooleanPropertyItem(ref value, this, this.SOFTWAREVERSION, this.editable, value.getSortingKey());
        }

        internal PropertiesManagerNS.PropertyItems.AbstractPropertyItem getPropertyItem(ChoiceProperty value, bool showSubCollection)
        {
            // For a ChoiceProperty the clear also removes its choicesChanged listeners.
            value.clearEventHandler();
            value.ValueChangedInternal += value_ValueChanged;
            return new PropertiesManagerNS.PropertyItems.MultipleChoiceItem(ref value, this, this.SOFTWAREVERSION, this.editable, showSubCollection, value.getSortingKey());
        }
        internal PropertiesManagerNS.PropertyItems.AbstractPropertyItem getPropertyItem(ObjectMultiSelectProperty value)
        {
            value.clearEventHandler();
            value.ValueChangedInternal += value_ValueChanged;
            return new PropertiesManagerNS.PropertyItems.MultiSelectObjectCheckboxItem(ref value, this, this.SOFTWAREVERSION, this.editable, value.getSortingKey());
        }

        internal PropertiesManagerNS.PropertyItems.AbstractPropertyItem getPropertyItem(StringParsingRuleProperty value)
        {
            value.clearEventHandler();
            value.ValueChangedInternal += value_ValueChanged;
            return new PropertiesManagerNS.PropertyItems.ParsingRulePropertyItem(ref value, this.SOFTWAREVERSION, this.editable, value.getSortingKey());
        }
        internal PropertiesManagerNS.PropertyItems.AbstractPropertyItem getPropertyItem(StringChoiceProperty value)
        {
            value.clearEventHandler();
            value.ValueChangedInternal += value_ValueChanged;
            return new PropertiesManagerNS.PropertyItems.MultipleChoiceItem(ref value, this, this.SOFTWAREVERSION, this.editable, value.getSortingKey());
        }
        internal PropertiesManagerNS.PropertyItems.AbstractPropertyItem getPropertyItem(EnumProperty value)
        {
            value.clearEventHandler();
            value.ValueChangedInternal += value_ValueChanged;
            return new PropertiesManagerNS.PropertyItems.MultipleChoiceItem(ref value, this, this.SOFTWAREVERSION, this.editable, value.getSortingKey());
        }

        internal PropertiesManagerNS.PropertyItems.AbstractPropertyItem getLabelPropertyItem(ObjectProperty o, bool showSubCollection)
        {
            o.clearEventHandler();
            o.ValueChangedInternal += value_ValueChanged;
            return new PropertiesManagerNS.PropertyItems.LabelItem(o, this, this.SOFTWAREVERSION, this.editable, showSubCollection, o.getSortingKey());
        }

        internal PropertiesManagerNS.PropertyItems.AbstractPropertyItem getLabelPropertyItem(PropertyContainerProperty o, bool showSubCollection)
        {
            o.clearEventHandler();
            o.ValueChangedInternal += value_ValueChanged;
            return new PropertiesManagerNS.PropertyItems.LabelItem(o, this, this.SOFTWAREVERSION, this.editable, showSubCollection, o.getSortingKey());
        }


        #endregion


        #region + Serialization

        public bool isEmpty(SoftwareVersionType version)
        {
            int sm = 0;
            foreach (IProperty item in this.properties)
            {
                // Counts properties visible for the given version, which may differ from this
                // collection's own; an empty list counts as empty.
                sm += item.isVisible(version) ? 1 : 0;
            }

            return sm == 0;
        }

        public string makeCollectionString()
        {
            StringBuilder sup = new StringBuilder();
            foreach (IProperty item in this.properties)
            {
                // Hidden properties contribute an empty string, so they simply vanish from the
                // joined text.
                sup.Append(makePropertyItemString(item, 0));
            }
            return sup.ToString();
        }
        #region + ascii printing

        internal List<AsciiPrintTree> buildVisibleSubNodes()
        {
            List<AsciiPrintTree> nodes = new List<AsciiPrintTree>();
            foreach (IProperty item in this)
            {
                // Items that come back null because they are hidden are skipped.
                AsciiPrintTree at = buildPropertyItemSubNodes(item);
                if (at != null)
                {
                    nodes.Add(at);
                }
            }
            return nodes;
        }
        protected virtual AsciiPrintTree buildPropertyItemSubNodes(IProperty item)
        {
            bool stillVisible = false;
            bool isVisible = false;

            if (item.isVisible(this.SOFTWAREVERSION) || item is PropertiesManagerNS.PropertyItems.MultipleChoiceItem)
            {
                // This reduces to: visible for this collection's version and, for a
                // MultipleChoiceItem, more than one choice. For example, a visible
                // MultipleChoiceItem with one choice stays hidden, and so does a hidden one with
                // three choices.
                isVisible = (item.isVisible(this.SOFTWAREVERSION) || !(item is PropertiesManagerNS.PropertyItems.MultipleChoiceItem)) && (!(item is PropertiesManagerNS.PropertyItems.MultipleChoiceItem) || ((PropertiesManagerNS.PropertyItems.MultipleChoiceItem)(item)).countCoices() > 1);
            }
            string name = item.getName();

            AsciiPrintTree printTree;

            // Multi-select items list each choice as a child node carrying its checked flag; every
            // other item prints as its name, a colon and tab, then its value string.
            if (item is MultiSelectObjectCheckboxItem)
            {
                printTree = new AsciiPrintTree(name);
                foreach (System.Tuple<object, bool> kvp in ((MultiSelectObjectCheckboxItem)item).getSelectionChoiceSet())
                {
                    printTree.Nodes.Add(new AsciiPrintTree(kvp.Item1.ToString(), kvp.Item2));
                }

            }
            else
            {
                printTree = new AsciiPrintTree(name + ":\t" + item.getValueString());
            }


            PropertiesCollection subCol = null;
            if (item.hasSubCollection())
            {

                subCol = new PropertiesCollection(this.SOFTWAREVERSION, "", "",editable);
                // The nested collection is rebuilt by reflection over the selected object's fields
                // on every call, using this collection's version and editable flag.
                parse(item.getBaseObjectForSubPropertiesCollection(), subCol);
            }
            stillVisible = isVisible;

            if (subCol != null && subCol.Count() > 0)
            {
                foreach (IProperty subItem in subCol)
                {
                    AsciiPrintTree ss = buildPropertyItemSubNodes(subItem);
                    if (ss != null)
                    {
                        printTree.Nodes.Add(ss);
                    }

                }
            }

            // Unlike makePropertyItemString, visible children do not rescue a hidden item: the
            // node and its whole subtree are dropped when the item itself is not visible.
            if (stillVisible)
            {
                return printTree;
            }
            return null;
        }
        #endregion


        /// <summary>
        /// An item is shown when it is visible itself or, with a sub-collection, when any descendant
        /// produces text. An empty string means hidden.
        /// </summary>
        private string makePropertyItemString(IProperty item, int level)
        {
            bool stillVisible = false;
            bool isVisible = false;
            StringBuilder sup = new StringBuilder();
            if (item.isVisible(this.SOFTWAREVERSION) || item is PropertiesManagerNS.PropertyItems.MultipleChoiceItem)
            {
                isVisible = (item.isVisible(this.SOFTWAREVERSION) || !(item is PropertiesManagerNS.PropertyItems.MultipleChoiceItem)) && (!(item is PropertiesManagerNS.PropertyItems.MultipleChoiceItem) || ((PropertiesManagerNS.PropertyItems.MultipleChoiceItem)(item)).countCoices() > 1);
            }
            // If the item is a ChoiceProperty, ToString yields its full serialized line including
            // the CHOICES block, so that is what appears after the name.
            string name = item.getName() + ": " + item.ToString();


            sup.Append(name);
            sup.Append(Environment.NewLine);
            PropertiesCollection subCol = null;
            if (item is ISubCollectionAble)
            {
                // Nested settings come from ISubCollectionAble.getChoice here, not from field
                // reflection as in buildPropertyItemSubNodes; a null result is treated like having
                // no sub-collection.
                subCol = ((ISubCollectionAble)item).getChoice();
            }
            if (subCol != null)
            {
                stillVisible = isVisible;
                string subItemText = "";
                foreach (IProperty subItem in subCol)
                {
                    // Each child applies the same rules recursively, so a visible grandchild keeps
                    // every ancestor on its path visible.
                    subItemText += makePropertyItemString(subItem, level + 1);
                }
                if (!String.IsNullOrEmpty(subItemText))
                {
                    stillVisible = true;
                    sup.Append(subItemText);
                }

            }
            else
            {
                stillVisible = isVisible;
            }

            if (stillVisible)
            {
                return sup.ToString();
            }
            return "";
        }



        public static void parse(object o, PropertiesCollection c)
        {
            // Takes public and non-public instance fields of the object's runtime type; .NET gives
            // no guaranteed order for GetFields, so the added order need not match declaration
            // order.
            FieldInfo[] fields = o.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            foreach (FieldInfo item in fields)
            {
                try
                {
                    var attValue = item.GetValue(o);
                    // Fields that are null or hold anything other than an IProperty are skipped,
                    // and an exception reading one field only skips that field.
                    if (attValue is IProperty)
                    {
                        c.addProperty((IProperty)attValue);
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        #endregion


        public IEnumerator<IProperty> GetEnumerator()
        {
            // Enumerates the live list; adding properties during a foreach makes the List
            // enumerator throw InvalidOperationException.
            return this.properties.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #region + Event Handling
        private void value_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Common target that every property wired in getPropertyItem or getLabelPropertyItem
            // reports to.
            OnValueChanged(e);
        }
        public void subCollectionChanged(object sender, ValueChangedEventArgs e)
        {
            // Public handler with the same signature, for forwarding changes from another
            // collection into this one's ValueChanged.
            OnValueChanged(e);
        }
        #endregion
    }
}
