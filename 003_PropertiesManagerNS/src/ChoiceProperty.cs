/*
 * Keeps one selected object plus the objects it may be switched to, and writes and reads both as
 * one text line. The line is the serialized value, then name, description and version separated by
 * '¦', then a CHOICES{...} block holding the other choices. parseNew splits such a line with
 * findStart, findChoices and compileChoicesString to build a new property, while parse only
 * refreshes the value of an existing one. The selected object also supplies the sub-properties
 * shown beneath it.
 */
using EnvironmentVariables;
using PropertiesManagerNS.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
namespace PropertiesManagerNS
{
    public class ChoiceProperty : AProperty<object>
    {
        public event EventHandler choicesChanged;
        protected List<object> choices = new List<object>();
        public ChoiceProperty(object v, string name, string description = null, object[] choices = null, SoftwareVersionType version = SoftwareVersionType.INVALID, string sortingKey = null, bool deprecated = false) : base(v, name, description, version, sortingKey, deprecated)
        {
            // The value goes first unless the array already holds it, so it is not stored twice:
            // value A with [A,B,C] gives [A,B,C], value D gives [D,A,B,C], and no array gives [D].
            if (choices == null || !choices.Contains(v))
            {
                this.choices.Add(v);
            }
            if (choices != null)
            {
                this.choices.AddRange(choices);
            }
        }


        public override bool hasSubCollection()
        {
            // The selected object is the base for sub-properties, so any selection has a
            // sub-collection.
            return get() != null;
        }

        public override object getBaseObjectForSubPropertiesCollection()
        {
            return get();
        }

        public List<Object> getChoices()
        {
            // Returns the live list, so a caller's changes alter this property's choices.
            return choices;
        }

        public override bool isVisible(SoftwareVersionType version)
        {
            bool sup = base.isVisible(version) && choices.Count > 0;
            if (!sup)
            {
                sup = false;

                PropertiesCollection c = new PropertiesCollection(version, "", "", true);
                if (c != null)
                {
                    foreach (IProperty item in c)
                    {
                        sup = sup || item.isVisible(version);
                    }
                }
            }
            return sup;
        }

        public virtual void updateChoices()
        {
            // Requires value to be an object[], else this cast throws; new elements are appended
            // in order, and listeners are notified even when none were added.
            object[] reference = (object[])this.value;
            if (choices == null)
            {
                choices = new List<object>();
            }
            for (int i = 0; i < reference.Length; i++)
            {
                if (!choices.Contains(reference[i]))
                {
                    choices.Add(reference[i]);
                }
            }
            OnChoicesChanged();
        }
        protected void OnChoicesChanged()
        {
            if (choicesChanged != null)
            {
                choicesChanged(this, new EventArgs());
            }
        }

        public override void clearEventHandler()
        {
            base.clearEventHandler();
            choicesChanged = null;
        }

        internal static ChoiceProperty parseNew(string line)
        {

            try
            {
                // Example: for a line starting 'X{a}¦N¦D¦V1¦', findStart gives 4, the value text
                // is 'X{a}¦' and the arguments start at 'N', giving name N, description D and
                // version V1.
                int start = findStart(line);
                string args = line.Substring(start + 1);
                string valueString = line.Substring(0, start + 1);


                string[] parts = args.Split('¦');
                SoftwareVersionType version = parseVersion(parts[2]);
                // Choices come from the last 'CHOICES{' onward; any failure in this block is
                // caught and yields null.
                List<object> choices = compileChoicesString(line.Substring(line.LastIndexOf("CHOICES{")));
                return new ChoiceProperty(ProfileSerializer.deserialize(valueString), parts[0], string.IsNullOrEmpty(parts[1]) ? null : parts[1], choices.ToArray(), version);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override void parse(string line)
        {
            try
            {
                int start = findStart(line);
                string args = line.Substring(start + 1);
                object newValue = ProfileSerializer.deserialize(line.Substring(0, start + 1));
                // A value that fails to deserialize keeps the old selection.
                if (newValue != null)
                {
                    this.value = newValue;
                }


                updatedChoices();
            }
            catch
            {
            }
        }

        private void updatedChoices()
        {
            if (value != null && choices != null)
            {
                List<object> newChoices = new List<object>();
                String cTypeName = value.GetType().FullName;
                foreach (object item in choices)
                {
                    // Each choice of the same runtime type is replaced by the loaded value. For
                    // example, a loaded FIFO object takes the FIFO slot in [NONE, FILO, FIFO],
                    // which lets the reference test in ToString skip the selection.
                    if (item.GetType().FullName.Equals(cTypeName))
                    {
                        newChoices.Add(this.value);
                    }
                    else
                    {
                        newChoices.Add(item);
                    }
                }
                choices = newChoices;
            }
        }

        internal static List<object> compileChoicesString(string cString)
        {
            cString = findChoices(cString);
            // findChoices returns the block with its braces, which are stripped here; if it finds
            // no balanced block it returns null and this call throws.
            cString = cString.Substring(1, cString.Length - 2);
            int pos = 0;
            List<object> choices = new List<object>();
            if (cString != null)
            {
                do
                {


                    // findNextPart advances pos past one entry; entries it cannot find or that
                    // deserialize to null are dropped, and the loop stops once pos reaches the
                    // last character or goes negative.
                    string cs = ProfileSerializer.findNextPart(cString, ref pos);
                    if (cs != null)
                    {
                        object o = ProfileSerializer.deserialize(cs);
                        if (o != null)
                        {
                            choices.Add(o);
                        }
                    }
                }
                while (pos < cString.Length - 1 && pos >= 0);
            }
            return choices;
        }

        internal static string findChoices(string cString)
        {
            int countOpen = 1;
            // Counting starts at one because scanning begins past the first '{': for 'CHOICES{ab}'
            // the match is at 10 and the result is '{ab}'. Unbalanced text returns null.
            int start = cString.IndexOf("{") + 1;
            for (int cPos = start; cPos < cString.Length; cPos++)
            {
                countOpen += cString[cPos] == '{' ? 1 : cString[cPos] == '}' ? -1 : 0;
                if (countOpen == 0)
                {
                    return cString.Substring(start - 1, cPos - (start - 2));
                }
            }
            return null;
        }


        internal static int findStart(string code)
        {

            int cIndex = 0;

            int start = -1;
            int depth = 0;
            for (int i = cIndex; i < code.Length && start < 0; i++)
            {
                if (code[i] == '{')
                {
                    depth++;
                }
                else if (code[i] == '}')
                {
                    depth--;
                }
                // Only a '}' that returns the depth to zero ends the scan; the result is the index
                // after it, or 0 if there is none.
                if (code[i] == '}' && depth == 0)
                {
                    start = i;
                }
            }
            return start + 1;
        }



        public override string ToString()
        {

            string serialialisedCandidates = ProfileSerializer.serialize(this.value) + '¦' + name + '¦' + getDescriptionForSerialization() + '¦' + version + "¦CHOICES{";
            foreach (object v in choices)
            {
                // This is a reference comparison, so only the selected object itself is skipped.
                // Entries are joined without separators, and findNextPart must find their bounds
                // on reading.
                if (v != value)
                {
                    serialialisedCandidates += ProfileSerializer.serialize(v);
                }
            }
            serialialisedCandidates += '}';
            return serialialisedCandidates;
        }

    }
}
