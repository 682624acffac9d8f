/*
 * Property holding an enum value plus the list of values a user may choose from. The line written
 * by ToString starts with the assembly-qualified enum type name, so parseNew and parse can resolve
 * the type before parsing the value name. Display text comes from EnumPropertyDisplayName rather
 * than the raw enum name.
 */
using System;
using System.Collections.Generic;
using CachingFramework;
using CustomDataStructures;
using EnvironmentVariables;

namespace PropertiesManagerNS {
    public class EnumProperty : AProperty<object> {
        private List<object> choices = new List<object>();

        public EnumProperty(object v,
            String name,
            String description = null,
            EnvironmentVariables.SoftwareVersionType version = EnvironmentVariables.SoftwareVersionType.NONE,
            object[] limitchoices = null,string sortingKey=null, bool deprecated = false) : base(v, name, description, version, sortingKey, deprecated)
        {
            // When limitchoices is null, v must be a non-null enum value, because its type goes to
            // Enum.GetValues to list every member as a choice.
            if (limitchoices != null) {
                foreach (var c in limitchoices) {
                    this.choices.Add(c);
                }
            } else {
                foreach (var c in Enum.GetValues(v.GetType())) {
                    this.choices.Add(c);
                }
            }
        }

        public List<object> getChoices() {
            return choices;
        }

        public override string getValueString() {
            var o = get();
            if(o!=null && o is Enum) {
                return EnvironmentVariables.EnumPropertyDisplayName.GetDisplayName((Enum)o);
            }
            return base.getValueString();
        }

        internal new static EnumProperty parseNew(String line) {
            String[] tmp = line.Split(SEPERATOR);
            Type enumtype = BindChanger.ResolveType(tmp[0]);
            string enumValue =tmp[1];
            // The value field passes through DecodeString before Enum.Parse. Unlike the other
            // parseNew methods there is no try block, so a bad type or value name throws to the
            // caller.
            object value = Enum.Parse(enumtype, ObfuscationDebugHelper.ObfuscationHelper.DecodeString(enumValue));
            String name = tmp[2];
            string description = string.IsNullOrEmpty(tmp[3]) ? null : tmp[3];
            SoftwareVersionType version = parseVersion(tmp[4]);
            // ToString does not write limitchoices, so a property read back here offers every
            // member of the enum type.
            EnumProperty prop = new EnumProperty(value, name, description,version);
            return prop;
        }
        public override void parse(string code) {
            try {
                String[] tmp = code.Split(SEPERATOR);

                Type enumtype = BindChanger.ResolveType(tmp[0]);
                string enumValue = tmp[1];
                // On any failure the catch keeps the current value.
                object enumval = Enum.Parse(enumtype, ObfuscationDebugHelper.ObfuscationHelper.DecodeString(enumValue));
                value = enumval;
            } catch {

            }
        }
        protected override string doGetDisplayName(object o) {
            // The cast requires o to be an Enum; a non-enum object throws InvalidCastException.
            return EnvironmentVariables.EnumPropertyDisplayName.GetDisplayName((Enum)o);
        }
        public override string ToString() {
            
            // Fields in order are enum type, value name, name, description and version, matching
            // tmp[0] to tmp[4] in parseNew.
            return value.GetType().AssemblyQualifiedName + SEPERATOR + value.ToString() + SEPERATOR + name + SEPERATOR + getDescriptionForSerialization() + SEPERATOR + version;
        }
    }
}
