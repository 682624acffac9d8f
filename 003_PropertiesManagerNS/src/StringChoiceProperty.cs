/*
 * Single-choice property whose value is one string from a list of choices, with the starting value
 * kept as a fallback. The constructor and updateChoices ensure the current value's text is among
 * the choices, and updateChoices raises choicesChanged afterwards. ToString writes value, name,
 * description, version and a CHOICES{...} block without the current value; the constructor puts
 * that value back when parseNew rebuilds the property.
 */
using PropertiesManagerNS.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

using EnvironmentVariables;
namespace PropertiesManagerNS {
    /// <summary>
    /// This property defines a simple choice option. It is a string of one of the provided choices.
    /// </summary>
    public class StringChoiceProperty : AProperty<object> {
        /// <summary>
        /// This event is called when the choices have been updated.
        /// </summary>
        public event EventHandler choicesChanged;

        protected List<object> choices = new List<object>();
        /// <summary>
        /// Starting value; updateChoices falls back to it when the current value is no longer among
        /// the choices.
        /// </summary>
        object originalDefault = "";
        
        public StringChoiceProperty(String v, String name, String description = null, String[] choices = null,
            SoftwareVersionType version = SoftwareVersionType.NONE, IComparable sortingKey = null,
            bool deprecated = false) : base(v, name, description, version, sortingKey, deprecated) {
            originalDefault = v;
            // The value goes in first unless the given choices already hold it; for example, v B
            // with choices A and C gives B, A, C.
            if (choices == null || !choices.Contains(v.ToString())) {
                this.choices.Add(v.ToString());
            }
            if (choices != null) {
                this.choices.AddRange(choices);
            }
        }

        /// <summary>
        /// call this method after updating the list of choices. This will clean up choices so that only valida objects remain.
        /// </summary>
        public void updateChoices() {
            // Contains compares the value object with the entries. If the value is missing and the
            // list is not empty, it reverts to the original default, which the next step adds back
            // if that default is missing as well.
            if(!choices.Contains(get()) && choices.Count>0) {
                value = originalDefault;
            }
            if (choices == null || !choices.Contains(value.ToString())) {
                this.choices.Add(value.ToString());
            }
            if (choicesChanged != null) {
                choicesChanged(this, new EventArgs());
            }
        }
        public override void clearEventHandler() {
            base.clearEventHandler();
            // Drops choicesChanged subscribers along with those the base clears.
            choicesChanged = null;
        }

        public List<object> getChoices() {
            return this.choices;
        }

        new internal static StringChoiceProperty parseNew(String line) {
            try {
                ChoiceProperty.findStart(line);
                String[] tmp = line.Split(SEPERATOR);
                var realvalue = tmp[0];

                EnvironmentVariables.SoftwareVersionType version = parseVersion(tmp[3]);

                string choicess = line.Substring(line.LastIndexOf("CHOICES{"));
                choicess = choicess.Substring(0, choicess.LastIndexOf("}"));
                choicess = choicess.Replace("CHOICES{", "");
                // An empty block yields no choices rather than one empty string.
                String[] choices = choicess.Length == 0 ? new String[0] : choicess.Split(SEPERATOR);
                

                // Example: value B with choices A, B and C writes a block holding A and C; the
                // constructor here receives A and C and puts B back first, giving B, A, C.
                StringChoiceProperty prop = new StringChoiceProperty(realvalue, tmp[1], (string.IsNullOrEmpty(tmp[2])) ? null : tmp[2],
                    choices,
                    version
                    );
                return prop;
            } catch {
                    
            }
            return null;
        }
        public override void parse(string code) {
            try {
                String[] tmp = code.Split(SEPERATOR);
                // Only the value field is taken; updateChoices then either accepts it or, if it is
                // not among the choices, reverts to the original default.
                value = tmp[0];
                updateChoices();
            } catch {

            }
        }
        public override string ToString() {
            string tostring = value + SEPERATOR.ToString() + name + SEPERATOR + getDescriptionForSerialization() + SEPERATOR + version + SEPERATOR + "CHOICES{";
            string sep = "";
            foreach (var choice in choices) {
                var asstring = choice.ToString();
                if (!asstring.Equals(value)) {
                    tostring += sep + asstring;
                    sep = SEPERATOR.ToString();
                }
            }
            tostring += "}";
            return tostring;
        }
        
    }
}
