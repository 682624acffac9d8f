using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GuiTemplates;

namespace GuiTemplatesExample
{
    /// <summary>
    /// Asks for a folder name (letters, digits and underscores; a space becomes an underscore), then
    /// for a range of two numbers, and prints what was entered.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            SimpleTextInputForm name = new SimpleTextInputForm("New Folder", "", new Regex("[A-Za-z0-9_]*"), true, true);
            Console.WriteLine(name.ShowDialog() == DialogResult.OK ? "Folder name: " + name.getUserInputText() : "No folder name");

            FloatRangeSelectionDialog range = new FloatRangeSelectionDialog();
            Console.WriteLine(range.ShowDialog() == DialogResult.OK ? "Range: " + range.LowerBoundary + " to " + range.UpperBoundary : "No range");
        }
    }
}
