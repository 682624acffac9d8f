/*
 * Property holding a rule string whose segments, split by DELIMITER, may be keywords: a bracketed
 * name, optionally followed by a bracketed single separator character. getAllKeywords extracts the
 * segments that match KEYWORDREGEX, and the set of ChoiceObject entries lists the names offered
 * for the rule, each with an optional separator. ToString writes value, name, description, version
 * and a CHOICES{...} block of every choice, then the text True when SupportsSeparator is set;
 * parseNew reads that layout back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using EnvironmentVariables;

namespace PropertiesManagerNS {
    /// <summary>
    /// This property defines a parsing rule. The parsing rule is between [ and ] and {} defines keywords and allowes to define them by a [{keyword}] statement
    /// </summary>
    public class StringParsingRuleProperty : AProperty<String> {
        public static readonly Char DELIMITER = '$';
        protected object originalDefault = "";
        /// <summary>
        /// Matches a whole segment: brackets around word characters, commas and spaces, then
        /// optionally brackets around exactly one character outside the excluded set. So [Name] and
        /// [Name][_] match, while [Name][__] and plain text do not.
        /// </summary>
        internal static readonly Regex KEYWORDREGEX = new Regex(@"^\[[\w, ]*\](\[[^~#%&*{}:<>?/+|\""]\])?$", RegexOptions.Compiled);

        /// <summary>
        /// Choice entry made of a name plus an optional separator that ToString appends; for
        /// example, Name Date with Separator _ prints Date_.
        /// </summary>
        public class ChoiceObject {
            public ChoiceObject(string name, string separator=null) {
                this.Name = name;
                this.Separator = separator;
            }
            public string Name { get; set; }
            public string Separator { get; set; }

            /// <summary>
            /// True when a separator is set; ToString then appends it to the name.
            /// </summary>
            public bool hasSeparator() {
                return Separator != null;
            }

            /// <summary>
            /// Equality requires both Name and Separator to match, so Date and Date with separator
            /// _ are distinct entries in the HashSet.
            /// </summary>
            public override bool Equals(object obj) {
                if (!(obj is ChoiceObject)) {
                    return false;
                }
                ChoiceObject ot = (ChoiceObject)obj;
                return ot.Name == Name && ot.Separator == Separator;
            }

            public override int GetHashCode() {
                // Hashing by Name alone keeps equal objects hashing alike; entries with the same
                // name but different separators land in the same bucket.
                return Name.GetHashCode();
            }

            public override string ToString() {
                return Name + ((hasSeparator()) ? Separator : "");
            }
        }

        /// <summary>
        /// Exposed through AllowCustomToken; StringNamingPatternProperty sets it to false.
        /// </summary>
        protected bool allowCustomToken = true;

        /// <summary>
        /// The HashSet drops duplicate choices, so the same name and separator added twice is kept
        /// once.
        /// </summary>
        protected HashSet<ChoiceObject> choices = new HashSet<ChoiceObject>();

        /// <summary>
        /// A new string parsing rule prop
        /// </summary>
        /// <param name="supportsSeparator">whether the rule supports separators</param>
        public StringParsingRuleProperty(String v, String name, String description = null,
            String[] choices = null,
            EnvironmentVariables.SoftwareVersionType version = EnvironmentVariables.SoftwareVersionType.NONE,
            string sortingKey=null,
            bool supportsSeparator=false,
            bool deprecated = false) : base(v, name, description, version, sortingKey, deprecated) {
            this.SupportsSeparator = supportsSeparator;
            if (choices != null) {
                this.choices.AddRange(choices.Select(x=> new ChoiceObject(x)));
            }
        }

        public StringParsingRuleProperty(String v, String name, String description = null,
            ChoiceObject[] choices = null,
            EnvironmentVariables.SoftwareVersionType version = EnvironmentVariables.SoftwareVersionType.NONE,
            string sortingKey=null,
            bool supportsSeparator=false,
            bool deprecated = false) : base(v, name, description, version, sortingKey, deprecated) {
            this.SupportsSeparator = supportsSeparator;

            if (choices != null) {
                this.choices.AddRange(choices);
            }
        }

        public bool SupportsSeparator { get; set; }
        public bool AllowCustomToken {
            get {
                return allowCustomToken;
            }
        }
        public HashSet<ChoiceObject> getChoices() {
            return this.choices;
        }

        public HashSet<string> getAllUsedKeywords() {
            return getAllKeywords(get(),DELIMITER);
        }

        /// <summary>
        /// Example with DELIMITER '$': $[Date]$-$[Name][_]$ splits into empty, [Date], -, [Name][_]
        /// and empty. Only [Date] and [Name][_] match, so those two are returned; repeated keywords
        /// collapse in the set.
        /// </summary>
        public static HashSet<string> getAllKeywords(string ruleString, char delimiter) {
            var retval = new HashSet<string>();
            foreach (var k in ruleString.Split(delimiter)) {
                if (KEYWORDREGEX.IsMatch(k)) {
                    retval.Add(k);
                }
            }
            return retval;
        }

        new internal static StringParsingRuleProperty parseNew(String line) {
            try {
                ChoiceProperty.findStart(line);
                // Splitting the whole line by SEPERATOR gives value, name, description and version
                // as tmp[0] to tmp[3].
                String[] tmp = line.Split(SEPERATOR);
                var realvalue = tmp[0];

                EnvironmentVariables.SoftwareVersionType version = parseVersion(tmp[3]);

                string choicess = line.Substring(line.LastIndexOf("CHOICES{"));
                bool sep = false;
                var last = choicess.LastIndexOf("}") + 1;
                // Text after the last '}' is the optional separator flag, which ToString writes
                // only when it is true; missing or unparsable text leaves sep false.
                if (last < choicess.Length) {
                    bool.TryParse(choicess.Substring(last),out sep);
                }
                choicess = choicess.Substring(0, choicess.LastIndexOf("}"));
                choicess = choicess.Replace("CHOICES{", "");
                // An empty block gives no choices instead of one choice with an empty name.
                String[] choices = choicess.Length == 0 ? new String[0] : choicess.Split(SEPERATOR);

                StringParsingRuleProperty prop = new StringParsingRuleProperty(realvalue, tmp[1], (string.IsNullOrEmpty(tmp[2])) ? null : tmp[2],
                    choices,
                    version,
                    supportsSeparator:sep
                    );
                return prop;
            } catch {

            }
            return null;
        }

        public override void parse(string code) {
            try {
                String[] tmp = code.Split(SEPERATOR);
                // Only the value field is applied; choices and SupportsSeparator are unchanged.
                value = tmp[0];
            } catch {

            }
        }
        public override string ToString() {
            // description is concatenated directly, so a null description is written as an empty
            // field, which parseNew turns back into null.
            string tostring = value + SEPERATOR + name + SEPERATOR + description + SEPERATOR + version + SEPERATOR + "CHOICES{";
            string sep = "";
            foreach (var choice in choices) {
                var asstring = choice.ToString();
                // Every choice is written, also one equal to the value: parseNew takes its choices from this list alone.
                tostring += sep + asstring;
                sep = StringParsingRuleProperty.SEPERATOR.ToString();
            }
            tostring += "}";
            if (SupportsSeparator) {
                tostring += SupportsSeparator.ToString();
            }
            return tostring;
        }

    }
}
