/*
 * Naming-pattern rule built on StringParsingRuleProperty that forbids custom tokens. Both
 * constructors set allowCustomToken to false after the base constructor, so AllowCustomToken
 * reports false. It uses the base line format: value, name, description, version, then a
 * CHOICES{...} block optionally followed by a boolean flag.
 */
using System;
using EnvironmentVariables;

namespace PropertiesManagerNS {
    public class StringNamingPatternProperty : StringParsingRuleProperty {
        public StringNamingPatternProperty(String v, String name, String description = null,
            String[] choices = null,
            EnvironmentVariables.SoftwareVersionType version = EnvironmentVariables.SoftwareVersionType.NONE,
            string sortingKey=null,
            bool supportsSeparator=false,
            bool deprecated = false) : base(v, name, description, choices, version, sortingKey,false, deprecated) {
            allowCustomToken = false;
        }

        public StringNamingPatternProperty(String v, String name, String description = null,
            ChoiceObject[] choices = null,
            EnvironmentVariables.SoftwareVersionType version = EnvironmentVariables.SoftwareVersionType.NONE,
            string sortingKey=null,
            bool supportsSeparator = false,
            bool deprecated = false) : base(v, name, description, choices, version, sortingKey,false, deprecated) {
            allowCustomToken = false;
        }

        new internal static StringNamingPatternProperty parseNew(String line) {
            try {
                ChoiceProperty.findStart(line);
                // The whole line is split by SEPERATOR, so tmp[0] to tmp[3] are value, name,
                // description and version ahead of the CHOICES block.
                String[] tmp = line.Split(SEPERATOR);
                var realvalue = tmp[0];

                EnvironmentVariables.SoftwareVersionType version = parseVersion(tmp[3]);

                string choicess = line.Substring(line.LastIndexOf("CHOICES{"));
                bool sep = false;
                var last = choicess.LastIndexOf("}") + 1;
                // Text after the block's last '}' is read with TryParse, so CHOICES{A}True gives
                // true. With no text, or text that is not a boolean, sep stays false.
                if (last < choicess.Length) {
                    bool.TryParse(choicess.Substring(last), out sep);
                }
                choicess = choicess.Substring(0, choicess.LastIndexOf("}"));
                choicess = choicess.Replace("CHOICES{", "");
                // Choices are the block contents split by SEPERATOR, each wrapped as a
                // ChoiceObject by the string-array constructor.
                String[] choices = choicess.Split(SEPERATOR);

                StringNamingPatternProperty prop = new StringNamingPatternProperty(realvalue, tmp[1], (string.IsNullOrEmpty(tmp[2])) ? null : tmp[2],
                    choices,
                    version,
                    supportsSeparator: sep
                    );
                return prop;
            } catch {

            }
            return null;
        }
    }
}
