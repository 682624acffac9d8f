/*
 * Multi-select property whose value is an object array of selected items drawn from a choices list
 * inherited from ChoiceProperty. The constructor and updateChoices keep every selected item among
 * the choices, and updateChoices then raises OnChoicesChanged. ToString writes a VALUES{...} block
 * of serialized selections, then name, description and version, then a CHOICES{...} block.
 * parseNew reads both blocks back through ChoiceProperty.compileChoicesString; parse restores only
 * the selection.
 */
using PropertiesManagerNS.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PropertiesManagerNS {
    public class ObjectMultiSelectProperty : ChoiceProperty {
        /// <summary>
        /// The base receives null choices; whatever list it builds is cleared below and rebuilt.
        /// </summary>
        public ObjectMultiSelectProperty(object[] selection, String name, String description = null, object[] choices = null, EnvironmentVariables.SoftwareVersionType version = EnvironmentVariables.SoftwareVersionType.NONE, string sortingKey=null) : base(selection, name, description, null, version, sortingKey) {
            // force the selected items back in
            if (selection == null) {
                set(new object[0]);
            }
            this.choices.Clear();
            // The HashSet merges selection and choices so an item in both appears once; for
            // example, selection {a} with choices {a, b} gives choices a and b.
            HashSet<object> tset = new HashSet<object>();
            foreach (var o in selection ?? new object[0]) {
                tset.Add(o);
            }
            if (choices != null) {
                foreach (var c in choices) {
                    tset.Add(c);
                }
            }
            this.choices.AddRange(tset);
        }

        /// <summary>
        /// Joins the non-null selected items with a comma and space, so {x, null, y} shows as x, y.
        /// A value that is not an object array falls back to the base text.
        /// </summary>
        public override string getValueString() {
            var o = get();
            if (o!= null && o is object[]) {
                object[] selection = (object[])o;
                var seper = "";
                var retval = new StringBuilder();
                foreach (var v in selection) {
                    if(v==null) {
                        continue;
                    }
                    retval.Append(seper + v.ToString());
                    seper = ", ";
                }
                return retval.ToString();
            }
            return base.getValueString();
        }

        public override object getBaseObjectForSubPropertiesCollection() {
            return get();
        }

        /// <summary>
        /// Replaces the whole list, after which updateChoices adds back any selected item the new
        /// list lacks and notifies listeners.
        /// </summary>
        public void setChoices(object[] choices) {
            this.choices.Clear();
            this.choices.AddRange(choices);
            updateChoices();
        }

        public override void updateChoices() {
            // Requires value to be an object array. The selection is never shrunk here; only the
            // choices grow.
            object[] selection = (object[])value;
            if (choices == null) choices = new List<object>();
            for (int i = 0; i < selection.Length; i++) {
                if (!choices.Contains(selection[i])) {
                    choices.Add(selection[i]);
                }
            }
            OnChoicesChanged();
        }

        new public virtual object[] Selected {
            get {
                return (object[])get();
            }
            set {
                set(value);
            }
        }
        new internal static ObjectMultiSelectProperty parseNew(String line) {
            try {
                // The text after the index returned by findStart holds name, description and
                // version, read as tmp[0] to tmp[2].
                int start = ChoiceProperty.findStart(line);
                string realname = line.Substring(start+1);
                String[] tmp = realname.Split(SEPERATOR);

                EnvironmentVariables.SoftwareVersionType version = parseVersion(tmp[2]);

                // LastIndexOf picks the final occurrence of each block marker in the line.
                List<object> values = ChoiceProperty.compileChoicesString(line.Substring(line.LastIndexOf("VALUES{")));
                List<object> choices = ChoiceProperty.compileChoicesString(line.Substring(line.LastIndexOf("CHOICES{")));


                ObjectMultiSelectProperty prop = new ObjectMultiSelectProperty(values.ToArray(), tmp[0], (string.IsNullOrEmpty(tmp[1])) ? null : tmp[1], choices.ToArray(),
                    version
                    );
                return prop;
            } catch (Exception) {

            }
            return null;
        }
        public override void parse(string code) {
            try {
                List<object> values = ChoiceProperty.compileChoicesString(code.Substring(code.LastIndexOf("VALUES{")));
                value = values.ToArray();
                // Choices are not read from the line here; updateChoices only adds those loaded
                // selections that are missing.
                updateChoices();
            } catch {

            }
        }
        public override string ToString() {
            string tostring = String.Format("{0}{1}", "VALUES{", "");
            var opts = (object[])value;
            foreach(var o in opts) {
                // Serialized items are appended one after another with no separator between them.
                tostring += ProfileSerializer.serialize(o);
            }
            tostring += String.Format("{0}{1}{2}{3}{4}{5}{6}{7}", "}", SEPERATOR, name, SEPERATOR, getDescriptionForSerialization(), SEPERATOR, version, SEPERATOR + "CHOICES{");
            foreach (var choice in choices) {
                var asstring = ProfileSerializer.serialize(choice);
                tostring += asstring;
            }
            tostring += "}";
            return tostring;
        }
    }
}
