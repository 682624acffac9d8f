/*
 * String setting whose value is a list of entries joined by '$'. A list of ids and a dictionary of
 * string lists are supplied at run time as grid choices. getValueString turns the stored text into
 * a comma-separated display form. parseNew restores only the plain string fields of a saved line.
 */
using EnvironmentVariables;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PropertiesManagerNS
{
    public class StringAutoFillGridViewProperty : StringProperty
    {
        private static readonly char DELIMITER = '$';
        private string nullText = null;
        /// <summary>
        /// Both start empty and are replaced by reference in setPossibleChoices. getIds and
        /// getColumns hand out the same objects, so changes made through them show up here.
        /// </summary>
        private List<string> ids = new List<string>();
        private Dictionary<string,List<string>> columns = new Dictionary<string, List<string>>();

        public StringAutoFillGridViewProperty(string v, string name, string description = null, string nullText = null, SoftwareVersionType version = SoftwareVersionType.Undefined, string sortingKey = null, bool deprecated = false)
            : base(v, name, description, version, sortingKey, deprecated)
        {
            this.nullText = nullText;
        }

        public void setPossibleChoices(List<string> ids, Dictionary<string,List<string>> columns)
        {
            // The list is stored as given, not copied; a null list leaves HasChoices false.
            this.ids = ids;
            // Clears the previous dictionary before replacing it, which also empties that
            // dictionary for anyone still holding it; the same dictionary given again is kept.
            if (this.columns != columns) this.columns.Clear();
            this.columns = columns;
        }

        /// <summary>
        /// The grid choices are not part of the saved line; setPossibleChoices supplies them again.
        /// </summary>
        internal static new StringAutoFillGridViewProperty parseNew(string line)
        {
            try
            {
                string[] parts = line.Split(new char[] { '¦' });
                SoftwareVersionType version = parseVersion(parts[3]);

                // Hides StringProperty.parseNew. It reads value, name, description and version,
                // the first four '¦' fields, and leaves nullText and sorting key null. Fewer than
                // four fields yields null.
                return new StringAutoFillGridViewProperty(parts[0], parts[1], string.IsNullOrEmpty(parts[2]) ? null : parts[2], null, version, null);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override string getValueString()
        {
            // Empty pieces are dropped, so "a$$b$" displays as "a, b", and a value made only of
            // delimiters displays as an empty string.
            string[] parts = get().Split(new char[] { DELIMITER });
            StringBuilder sb = new StringBuilder();
            string delimiter = "";
            foreach (var part in parts)
            {
                if (!string.IsNullOrEmpty(part))
                {
                    sb.Append(delimiter + part);
                    delimiter = ", ";
                }
            }
            return sb.ToString();
        }

        public char getDelimiter()
        {
            return DELIMITER;
        }

        /// <summary>
        /// Text given to the constructor; parseNew always passes null.
        /// </summary>
        public string NullText { get { return nullText; } }

        /// <summary>
        /// True only for a non-null id list with at least one entry.
        /// </summary>
        public bool HasChoices { get { return ids != null && ids.Count > 0; } }
        
        public List<string> getIds()
        {
            return ids;
        }

        public Dictionary<string,List<string>> getColumns()
        {
            return columns;
        }

    }
}
