/*
 * String variant of the multi-select property. Selected values and choices are plain strings
 * joined by SEPERATORSECONDARY inside the VALUES{...} and CHOICES{...} blocks, not
 * ProfileSerializer text. Name, description and version sit between the two blocks, separated by
 * SEPERATOR.
 */
using System;
using System.Linq;

namespace PropertiesManagerNS {
    public partial class StringMultiSelectProperty : ObjectMultiSelectProperty {
        public StringMultiSelectProperty(string[] values, String name, String description, string[] choices, EnvironmentVariables.SoftwareVersionType version, string sortingKey = null)
            : base(values, name, description, choices, version, sortingKey) {
        }

        new internal static StringMultiSelectProperty parseNew(String line) {
            try {
                int start = ChoiceProperty.findStart(line);
                string realname = line.Substring(start + 1);
                string tmpss = line.Substring(0, start + 1);
                String[] tmp = realname.Split(SEPERATOR);

                EnvironmentVariables.SoftwareVersionType version = parseVersion(tmp[2]);

                // The two Replace calls remove the VALUES{ marker and a closing brace followed by
                // SEPERATOR, leaving the values joined by SEPERATORSECONDARY. An empty remainder
                // means nothing is selected.
                tmpss = tmpss.Replace("VALUES{", "");
                tmpss = tmpss.Replace("}" + SEPERATOR, "");
                string[] values = !string.IsNullOrEmpty(tmpss) ? tmpss.Split(SEPERATORSECONDARY) : new string[0];
                // Choices are read from the last CHOICES{ marker to the end of the line, with the
                // marker and braces stripped.
                string strC = line.Substring(line.LastIndexOf("CHOICES{"));
                strC = strC.Replace("CHOICES{", "");
                strC = strC.Replace("}", "");
                string[] choices = strC.Split(SEPERATORSECONDARY);
                StringMultiSelectProperty prop = new StringMultiSelectProperty(values, tmp[0], (string.IsNullOrEmpty(tmp[1])) ? null : tmp[1], choices,
                    version
                    );
                return prop;
            } catch (Exception) {

            }
            return null;
        }
        public override void parse(string code) {
            try {
                int start = ChoiceProperty.findStart(code);
                string tmpss = code.Substring(0, start + 1);
                var tmp = code.Substring(start + 1).Split(SEPERATOR);
                EnvironmentVariables.SoftwareVersionType version = parseVersion(tmp[2]);
                tmpss = tmpss.Replace("VALUES{", "");
                tmpss = tmpss.Replace("}" + SEPERATOR, "");
                string[] values = !string.IsNullOrEmpty(tmpss) ? tmpss.Split(SEPERATORSECONDARY) : new string[0];
                // Only the selection is replaced. Unlike the base parse, updateChoices is not
                // called, so loaded values missing from the choices are not added and no change
                // notification is raised.
                value = values;
            } catch {

            }
        }
        public override string ToString() {
            string tostring = String.Format("{0}{1}", "VALUES{", "");
            // Each item is converted with ToString, so non-string selections are written as their
            // text.
            var opts = ((object[])value).Select(x=>x.ToString()).ToArray();
            string sep = "";
            // Items are joined with SEPERATORSECONDARY between them and none after the last, so a
            // single item is written without any separator.
            for(int i=0;i<opts.Length;i++) {
                tostring += sep + opts[i];
                sep = SEPERATORSECONDARY.ToString();
            }
            tostring += String.Format("{0}{1}{2}{3}{4}{5}{6}{7}", "}", SEPERATOR, name, SEPERATOR, getDescriptionForSerialization(), SEPERATOR, version, SEPERATOR + "CHOICES{");
            sep = "";
            foreach (var choice in choices) {
                var asstring = choice.ToString();
                tostring += sep + asstring;
                sep = SEPERATORSECONDARY.ToString();
            }
            tostring += "}";
            return tostring;
        }
    }
}
