/*
 * Groups a fixed set of sub-properties under one name. The enumerable of IProperty is the value,
 * so AMetaProperty hands it out as the base of the sub-property collection.
 */
using PropertiesManagerNS.Serialization;
using System;
using System.Collections.Generic;

namespace PropertiesManagerNS {
    public class PropertyContainerProperty : AMetaProperty {
        public PropertyContainerProperty(IEnumerable<IProperty> subProperties, String name, string description = null, EnvironmentVariables.SoftwareVersionType version = EnvironmentVariables.SoftwareVersionType.NONE, IComparable sortingKey=null,
            bool deprecated=false) : base(subProperties, name, description, version, sortingKey, deprecated) {
        }

        /// <summary>
        /// Parsing is a no-op, so loading a line leaves the container holding the sub-properties it
        /// was constructed with.
        /// </summary>
        public override void parse(string code) {
            // no parse needed for propertycontainer
        }

    }
}
