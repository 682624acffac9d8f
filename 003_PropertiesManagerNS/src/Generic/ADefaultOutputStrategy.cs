/*
 * Strategies that choose a default output directory for a set of input files. Each one returns an
 * empty string when no candidate directory passes FileUtil.checkDestination. ToString returns
 * getName, so a strategy shows its name wherever it is displayed as text.
 */
using EnvironmentVariables;
using System.Linq;
using System.Collections.Generic;
using PropertiesManagerNS.PropertyItems;

namespace PropertiesManagerNS.Generic
{
    public abstract class ADefaultOutputStrategy
    {
        public abstract string getDefaultOutput(string[] inputFiles);
		public abstract string getName();
		public override string ToString() { return getName(); }
    }

    public class SpecificOutputStrategy : ADefaultOutputStrategy
    {
        /// <summary>
        /// Holds the configured directory, which is set by the string constructor.
        /// </summary>
        private DirectoryProperty dirProperty = new DirectoryProperty("", "Directory", "Select the default directory path that should be used", SoftwareVersionType.NEWEST_STATE, null, false);

        public SpecificOutputStrategy() { }
        public SpecificOutputStrategy(string dir) { dirProperty.set(dir); }

        public override string getDefaultOutput(string[] inputFiles)
        {
            string dir = dirProperty.get();
            // The directory is returned only when it is set and checkDestination accepts it;
            // otherwise the result is an empty string.
            if (!string.IsNullOrEmpty(dir) && FileUtil.checkDestination(dir, true))
            {
                return dir;
            }
            return "";
        }
        public override string getName(){return "Specific Directory";}
    }
    
    public class InputOutputStrategy : ADefaultOutputStrategy
    {
        public override string getName(){return "Output where Input is";}

        public override string getDefaultOutput(string[] inputFiles)
        {
            // A set, so several input files in the same directory lead to a single check.
            HashSet<string> directoryPaths = new HashSet<string>();

            foreach (string s in inputFiles)
            {
                directoryPaths.Add(FileUtil.getDirectory(s));
            }
            
            // The directories are sorted in default string order. The loop returns the first one
            // in that order that checkDestination accepts, or an empty string when none does or
            // inputFiles is empty.
            string[] sortByShortestString = directoryPaths.OrderBy(x => x.ToString()).ToArray();
            string output = "";
            
            for (int i = 0; i < sortByShortestString.Length && string.IsNullOrEmpty(output); i++)
            {
                if (FileUtil.checkDestination(sortByShortestString[i], true))
                {
				    output = sortByShortestString[i];
                }
            }
            return output;
        }
    }
}
