/*
 * String parsing rule with an example string, always built with separator support turned on. Its
 * line adds the example string as a fifth field ahead of the CHOICES{...} block. Neither ToString
 * nor parseNew here handles the trailing separator flag of the base format.
 */
using System;
using EnvironmentVariables;

namespace PropertiesManagerNS {
    public class QuiCStringParsingRuleProperty : StringParsingRuleProperty {
        public string ExampleString { get; set; }

        public QuiCStringParsingRuleProperty(String v, String name, String description = null,
        String[] choices = null,
        string exampleString =null,
        EnvironmentVariables.SoftwareVersionType version = EnvironmentVariables.SoftwareVersionType.NONE,
        string sortingKey=null,
        bool deprecated = false) : base(v, name, description, choices, version, sortingKey,true, deprecated) {
            // A null exampleString leaves ExampleString unset, so it stays null.
            if (exampleString != null) {
                this.ExampleString = exampleString;
            }
        }

        new internal static QuiCStringParsingRuleProperty parseNew(String line) {
            try {
                ChoiceProperty.findStart(line);
                String[] tmp = line.Split(SEPERATOR);
                // The whole line is split, so tmp[0] to tmp[4] are value, name, description,
                // version and example string; choices are read separately from the CHOICES block.
                var realvalue = tmp[0];

                EnvironmentVariables.SoftwareVersionType version = parseVersion(tmp[3]);

                string choicess = line.Substring(line.LastIndexOf("CHOICES{"));
                choicess = choicess.Substring(0, choicess.LastIndexOf("}"));
                choicess = choicess.Replace("CHOICES{", "");
                String[] choices = choicess.Split(SEPERATOR);

                QuiCStringParsingRuleProperty prop = new QuiCStringParsingRuleProperty(realvalue, tmp[1], (string.IsNullOrEmpty(tmp[2])) ? null : tmp[2],
                    choices,
                    tmp[4],
                    version
                    );
                return prop;
            } catch {

            }
            return null;
        }

        public override string ToString() {
            // A null ExampleString is written as an empty field, which parseNew reads back as an
            // empty string, not null.
            string tostring = value + SEPERATOR + name + SEPERATOR + getDescriptionForSerialization() + SEPERATOR + version + SEPERATOR+ExampleString+ SEPERATOR + "CHOICES{";
            string sep = "";
            foreach (var choice in choices) {
                var asstring = choice.ToString();
                // A choice whose text equals the value is left out. With value A and choices A and
                // B, the block holds only B, and parseNew restores only B as a choice.
                if (!asstring.Equals(value)) {
                    tostring += sep + asstring;
                    sep = StringParsingRuleProperty.SEPERATOR.ToString();
                }
            }
            tostring += "}";
            return tostring;
        }
    }
}
