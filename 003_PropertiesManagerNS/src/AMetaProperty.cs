/*
 * Base for properties whose value is any object that carries its own sub-properties. The value
 * itself is the base of the sub-property collection, which exists only while the value is
 * non-null. ToString writes the object through ProfileSerializer, followed by name, description
 * and version.
 */
using PropertiesManagerNS.Serialization;
using System;

namespace PropertiesManagerNS {
    public abstract class AMetaProperty : AProperty<object> {
        public AMetaProperty(object v, String name, string description = null, EnvironmentVariables.SoftwareVersionType version = EnvironmentVariables.SoftwareVersionType.NONE, IComparable sortingKey=null,
            bool deprecated=false) : base(v, name, description, version, sortingKey, deprecated) {
        }

        public override string ToString() {
            return ProfileSerializer.serialize(value) + SEPERATOR + name + SEPERATOR + getDescriptionForSerialization() + SEPERATOR + version;
        }

        public override bool hasSubCollection() {
            return get()!=null;
        }
        public override Object getBaseObjectForSubPropertiesCollection() {
            return get();
        }
    }
}
