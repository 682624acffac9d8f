/*
 * Attribute placed on fields to expose them in the expanded Property Popup view. It carries a
 * collection name, a grouping key and whether sub-collections are shown.
 */
using EnvironmentVariables;
using System;

namespace PropertiesManagerNS
{
    /// <summary>
    /// Markts the field to expose it for expanded view using the Property Popup
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class CollectionProperty : Attribute
    {
        private string collectionName;
        private string groupingKey;

        private bool showSubCollections = true;

        public CollectionProperty(string collectionName, string groupingKey = null, bool showSubCollections = true)
        {
            this.collectionName = collectionName;
            this.showSubCollections = showSubCollections;

            
            // A null or empty grouping key falls back to the collection name, so
            // CollectionProperty("Plots") groups under "Plots".
            if (string.IsNullOrEmpty(groupingKey))
            {
                groupingKey = collectionName;
            }
            this.groupingKey = groupingKey;
        }

        public string getCollectionName()
        {
            return collectionName;
        }

        public string getGroupingKey()
        {
            return groupingKey;
        }

        public bool ShowSubCollections { get { return showSubCollections; } }
    }
}
