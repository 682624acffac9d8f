using System;
using System.Collections.Generic;
using System.Text;

namespace CustomDataStructures
{
    /// <summary>
    /// A tree of text lines printed with box-drawing branches; a node made with a check state shows
    /// a ticked or empty box before its text.
    /// </summary>
    public class AsciiPrintTree
    {
        private readonly string text;
        private readonly bool? isChecked;

        public AsciiPrintTree(string text)
        {
            this.text = text;
            Nodes = new List<AsciiPrintTree>();
        }

        public AsciiPrintTree(string text, bool isChecked) : this(text)
        {
            this.isChecked = isChecked;
        }

        public List<AsciiPrintTree> Nodes { get; private set; }

        /// <summary>
        /// Prints this node as the last (or not last) child under the given prefix, which starts
        /// every line, then its children one level deeper.
        /// </summary>
        public string Print(bool last, string prefix)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(prefix + (last ? "\u2514\u2500 " : "\u251c\u2500 "));
            if (isChecked.HasValue)
                builder.Append(isChecked.Value ? "\u2612 " : "\u2610 ");
            builder.Append(text + Environment.NewLine);
            string childPrefix = prefix + (last ? "   " : "\u2502  ");
            for (int i = 0; i < Nodes.Count; i++)
                builder.Append(Nodes[i].Print(i == Nodes.Count - 1, childPrefix));
            return builder.ToString();
        }
    }
}
