/*
 * String setting with a list of suggested choices and an optional map from choices to names.
 * Several entries are stored in one value, joined by '$'. Choices come in as plain strings, or as
 * a dictionary whose keys become the choices and which is kept as the name mapping. parseNew
 * restores only the string fields of a saved line, so choices must be supplied again after
 * loading.
 */
using EnvironmentVariables;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PropertiesManagerNS
{
    public class StringAutoFillProperty : StringProperty
    {
        private static readonly char DELIMITER = '$';
        private string nullText = null;
        /// <summary>
        /// Owned list: setPossibleChoices refills it in place instead of replacing it, and
        /// getPossibleChoices returns it directly.
        /// </summary>
        private List<string> possibleChoices = new List<string>();
        private Dictionary<string, string> choicesToNames = null;

        public StringAutoFillProperty(string v, string name, string description = null, string nullText = null, SoftwareVersionType version = SoftwareVersionType.Undefined, string sortingKey = null, bool deprecated = false)
            : base(v, name, description, version, sortingKey, deprecated)
        {
            this.nullText = nullText;
        }

        public void setPossibleChoices(IEnumerable<string> possibleChoices)
        {
            // Clears first so a new set replaces the old one instead of extending it; duplicates
            // in the input are kept.
            this.possibleChoices.Clear();
            this.possibleChoices.AddRange(possibleChoices);
        }

        public void setPossibleChoices(Dictionary<string, string> choicesToNames)
        {
            // Keys are copied in the dictionary's enumeration order, which is not sorted, so
            // sortPossibleChoices can order them afterwards. The dictionary itself is kept by
            // reference.
            setPossibleChoices(choicesToNames.Keys);
            setNameMappings(choicesToNames);
        }

        public void setNameMappings(Dictionary<string,string> choicesToNames)
        {
            this.choicesToNames = choicesToNames;
        }

        internal static new StringAutoFillProperty parseNew(string line)
        {
            try
            {
                string[] parts = line.Split(new char[] { '¦' });
                SoftwareVersionType version = parseVersion(parts[3]);
                
                // Hides StringProperty.parseNew. Fields after the fourth are ignored, nullText and
                // sorting key start as null, and too few fields yields null.
                return new StringAutoFillProperty(parts[0], parts[1], string.IsNullOrEmpty(parts[2]) ? null : parts[2], null, version, null);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override string getValueString()
        {
            // Same display rule as the grid variant: "x$y" shows as "x, y", and empty pieces are
            // skipped.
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

        public string NullText { get { return nullText; } }

        public bool HasChoices { get { return possibleChoices != null && possibleChoices.Count > 0; } }

        /// <summary>
        /// True only when a non-empty name mapping was given.
        /// </summary>
        public bool HasNames { get { return choicesToNames != null && choicesToNames.Count > 0; } }

        public List<string> getPossibleChoices()
        {
            return possibleChoices;
        }

        public Dictionary<string,string> getNameMappings()
        {
            return choicesToNames;
        }

        public void sortPossibleChoices(IComparer<string> comparer)
        {
            // Sorts in place, so anyone holding the list from getPossibleChoices sees the new
            // order.
            possibleChoices.Sort(comparer);
        }
    }
}
