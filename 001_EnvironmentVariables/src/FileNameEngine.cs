/*
 * Assembles a file name from an ordered list of text elements, joining the non-empty ones with an
 * underscore and appending a suffix, then shortens the result to fit a length budget. Fixed
 * elements are never shortened; variable elements carry a length restriction that the shortening
 * pass lowers and autoTrim applies when the text is read. Each build first resets every
 * restriction, so a shortening from an earlier build does not carry into the next one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EnvironmentVariables
{
    public class FileNameEngine
    {
        /// <summary>
        /// A name part that may be shortened; its restriction starts at its full text length, so it
        /// is untrimmed until the shortening pass lowers it.
        /// </summary>
        private class VariableNameElement : AFileNameElement
        {
            private VariableCutType cutType;
            private int lengthRestriction = -1;

            public VariableNameElement(string element, VariableCutType cutType = VariableCutType.CUT_FRONT)
                : base(element)
            {
                lengthRestriction = textElement.Length;
                this.cutType = cutType;
            }

            override public string getTextBlock()
            {
                // A restriction of 0 yields an empty block, which the joining step then drops
                // along with its separator.
                return FileNameEngine.autoTrim(textElement, lengthRestriction, this.cutType);
            }

            public void ResetLengthRestriction()
            {
                lengthRestriction = textElement.Length;
            }

            public void setLengthRestriction(int maxLength)
            {
                lengthRestriction = maxLength;
            }
        }

        private class FixedNameElement : AFileNameElement
        {
            public FixedNameElement(string textElement) : base(textElement)
            {
            }

            override public string getTextBlock()
            {
                return textElement;
            }
        }

        /// <summary>
        /// Length reports the full sanitized text, not the trimmed block, so shortening is always
        /// worked out from the original lengths.
        /// </summary>
        private abstract class AFileNameElement
        {
            protected string textElement;

            public virtual int Length{get{return textElement.Length;}}

            public abstract string getTextBlock();

            public AFileNameElement(string textElement)
            {
                // Both element kinds store the text only after it passes through
                // FileUtil.toValidFileName.
                this.textElement = FileUtil.toValidFileName(textElement);
            }
        }

        private List<AFileNameElement> allElements = new List<AFileNameElement>();

        private static readonly int MAX_PATH_LENGTH = 254;

        int maxAllowedFileNameLength = FileNameEngine.MAX_PATH_LENGTH;
        private string blockSeperator = "_";

        public FileNameEngine(string parentDirectory)
        {
            // The parent directory's length is taken from the 254-character budget, so
            // "C:\\data\\" (8 characters) leaves 246 for the name.
            maxAllowedFileNameLength = string.IsNullOrEmpty(parentDirectory) ? FileNameEngine.MAX_PATH_LENGTH : FileNameEngine.MAX_PATH_LENGTH - parentDirectory.Length;
        }

        public FileNameEngine(int maxFileNameLength)
        {
            maxAllowedFileNameLength = maxFileNameLength;
        }

        public FileNameEngine()
        {
            maxAllowedFileNameLength = FileNameEngine.MAX_PATH_LENGTH;
        }

        public void AddFixedElement(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                allElements.Add(new FixedNameElement(text));
            }
        }

        /// <summary>
        /// The default here is CUT_END, and it is always passed on, so the element constructor's
        /// own CUT_FRONT default is not used through this method.
        /// </summary>
        public void AddVariableElement(string text, VariableCutType cutType = VariableCutType.CUT_END)
        {
            if (!string.IsNullOrEmpty(text))
            {
                allElements.Add(new VariableNameElement(text, cutType));
            }
        }

        public void Reset()
        {
            allElements.Clear();
        }

        public string BuildPreferedFileName(string fileEndingWithDot)
        {
            // The reset is needed because processFileName lowers the restrictions in place on the
            // shared element objects.
            foreach (AFileNameElement element in allElements)
            {
                if (element is VariableNameElement)
                {
                    ((VariableNameElement)element).ResetLengthRestriction();
                }
            }

            return processFileName(allElements, fileEndingWithDot, blockSeperator, maxAllowedFileNameLength);
        }

        private string processFileName(List<AFileNameElement> nameElements, string suffixWithDot, string seperator, int allowedLength)
        {
            string name = processFileName(nameElements, suffixWithDot, seperator);

            // Only an overlong name is shortened; the overshoot is spread over the variable
            // elements, shortest first.
            if (name.Length > allowedLength)
            {
                int overwriteLength = name.Length - allowedLength;

                VariableNameElement[] variableElements = nameElements.Where(x => x is VariableNameElement).Cast<VariableNameElement>().OrderBy(x => x.Length).ToArray();

                if (variableElements.Length > 0)
                {
                    try
                    {
                        int[] maxLengths = new int[variableElements.Length];
                        // Ceiling division means the cuts can add up to slightly more than the
                        // overshoot.
                        int shortenLengthPerElement = (int)Math.Ceiling(((double)overwriteLength) / variableElements.Length);
                        int restOverwrite = overwriteLength;


                        for (int i = 0; i < maxLengths.Length; i++)
                        {
                            int shorten = shortenLengthPerElement;

                            // An element shorter than its share is cut to nothing, and what is
                            // still owed is spread again over the remaining elements. For example,
                            // with an overshoot of 10 and lengths 3, 20, 30, the share is 4, the
                            // first element loses all 3, the share becomes ceil(7/2)=4, and the
                            // other two each lose 4, so 11 characters are removed in all.
                            if (variableElements[i].Length < shortenLengthPerElement)
                            {
                                int nElementsLeft = maxLengths.Length - (i + 1);
                                shorten = variableElements[i].Length;
                                restOverwrite -= shorten;
                                if (nElementsLeft > 0)
                                {
                                    shortenLengthPerElement = (int)Math.Ceiling(((double)restOverwrite) / nElementsLeft);
                                }
                            }
                            else
                            {
                                restOverwrite -= shorten;
                            }

                            variableElements[i].setLengthRestriction(variableElements[i].Length - shorten);
                        }

                        // Rebuilt once, with no further check, because fixed elements and
                        // separators are never cut. If shortening throws, the name built before it
                        // is returned.
                        name = processFileName(nameElements, suffixWithDot, seperator);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return name;
        }





        /// <summary>
        /// Elements whose block is empty add nothing, and the separator is only placed between
        /// blocks that are actually written.
        /// </summary>
        private string processFileName(List<AFileNameElement> nameElements, string suffixWithDot, string seperator)
        {
            StringBuilder preferedName = new StringBuilder();
            string seperatorBlock = "";

            foreach (AFileNameElement element in nameElements)
            {
                if (!string.IsNullOrEmpty(element.getTextBlock()))
                {
                    preferedName.Append(seperatorBlock + element.getTextBlock());
                    seperatorBlock = seperator;
                }
            }

            // The suffix is appended before the final FileUtil.toValidFileName call, so it passes
            // through that call as well.
            return FileUtil.toValidFileName(preferedName.ToString() + suffixWithDot);
        }

        /// <summary>
        /// Trims name to maxLength characters; a negative maxLength leaves the name unchanged, and
        /// a null or empty name gives "".
        /// </summary>
        public static string autoTrim(string name, int maxLength, VariableCutType cutType)
        {
            string trimmedString = name;
            if (string.IsNullOrEmpty(name))
            {
                return "";
            }
            if (trimmedString.Length > maxLength && maxLength >= 0)
            {
                // With "abcdef" and maxLength 4, CUT_END keeps "abcd", while any other cut type
                // keeps the last four characters, "cdef".
                if (cutType == VariableCutType.CUT_END)
                {
                    trimmedString = trimmedString.Substring(0, maxLength);
                }
                else
                {
                    int new_start = trimmedString.Length - maxLength;
                    trimmedString = trimmedString.Substring(new_start, maxLength);
                }
            }
            return trimmedString;
        }
    }
}
