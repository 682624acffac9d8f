/*
 * Property collection that renders its properties as an AsciiPrintTree. buildPropertyItemSubNodes
 * calls itself for each sub-property and prunes nodes that should not appear. The result holds
 * only visible items and their kept descendants.
 */
using CustomDataStructures;
using EnvironmentVariables;
using PropertiesManagerNS.PropertyItems;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PropertiesManagerNS
{
    public class PlotSchemaPropertiesCollection : PropertiesCollection
    {
        public PlotSchemaPropertiesCollection(SoftwareVersionType softwareVersion, string displayName, string groupingKey, bool editable)
            :base(softwareVersion, displayName, groupingKey, editable)
        {

        }

        protected override CustomDataStructures.AsciiPrintTree buildPropertyItemSubNodes(IProperty item)
        {
            bool mySelectionPassed = false;
            bool childBranchSelectionPassed = false;

            bool visible = item.isVisible(SOFTWAREVERSION);
            bool multiChoice = item is MultipleChoiceItem;
            if(visible || multiChoice)
            {
                // A visible plain item is kept, and a visible MultipleChoiceItem only when
                // countCoices() is above 1. An invisible MultipleChoiceItem gets false here, and
                // an invisible plain item skips this line and stays false.
                childBranchSelectionPassed = (visible || !multiChoice) && (!multiChoice || (item as MultipleChoiceItem).countCoices() > 1);
            }
            string name = item.getName();
            AsciiPrintTree tmpTree;
            // Checkbox items become a node whose children list every choice with its selected
            // flag. All other items show their name, a tab and getValueString().
            if (item is MultiSelectObjectCheckboxItem)
            {
                tmpTree = new AsciiPrintTree(name);

                foreach(Tuple<object,bool> tuple in (item as MultiSelectObjectCheckboxItem).getSelectionChoiceSet())
                {
                    tmpTree.Nodes.Add(new AsciiPrintTree(tuple.Item1.ToString(), tuple.Item2));
                }
            }
            else
            {
                tmpTree = new AsciiPrintTree(name+":\t" + item.getValueString());
            }
            List<IProperty> properties = new List<IProperty>();
            // An item reporting a sub-collection must return a List<IProperty> from
            // getBaseObjectForSubPropertiesCollection, as the cast requires.
            if (item.hasSubCollection())
            {
                // build subcollections
                properties = (List<IProperty>)item.getBaseObjectForSubPropertiesCollection();

                
            }
            mySelectionPassed = childBranchSelectionPassed;
            if (properties != null && properties.Count() > 0)
            {
                // build subcollections
                foreach (IProperty subItem in properties)
                {
                    AsciiPrintTree subTree = buildPropertyItemSubNodes(subItem);
                    // Pruned children come back as null and are skipped.
                    if (subTree != null)
                    {
                        tmpTree.Nodes.Add(subTree);
                    }
                }
            }

            // The subtree is built even for a dropped item but discarded with it, so an item that
            // is not kept hides all its children.
            if (mySelectionPassed)
            {
                return tmpTree;
            }
            else
            {
                return null;
            }
        }
    }
}
