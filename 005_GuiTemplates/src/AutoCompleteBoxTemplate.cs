/*
 * Extends the Telerik auto-complete box so that Return ends the current entry with a ';'
 * separator. It also adds a lookup that can register a missing entry among the suggestions.
 */
using System;
using System.Windows.Forms;

using Telerik.WinControls;
using Telerik.WinControls.Data;
using Telerik.WinControls.GridView;
using Telerik.WinControls.UI;
using System.Drawing.Imaging;

namespace GuiTemplates
{
    public class AutoCompleteBoxTemplate : RadAutoCompleteBox
    {
        public AutoCompleteBoxTemplate()
            : base()
        {            
            //Keypressed on source control
            this.KeyDown += new KeyEventHandler(AutoCompleteBoxTemplate_KeyDown);

        }

        /// <summary>
        /// On Return the caret moves to the end and a ';' is appended. For example "alpha" becomes
        /// "alpha;", ready for the next entry.
        /// </summary>
        void AutoCompleteBoxTemplate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                string[] kys = this.Text.Split(';');
                if (kys.Length > 0)
                {
                    this.CaretIndex = this.Text.Length;
                    this.Text += ";";
                    return;
                }
            }
           
        }
        /// <summary>
        /// Linear scan with exact, case-sensitive text comparison. With items {"a"} and candidate
        /// "A" it finds nothing, adds "A" as both text and value when asked to, and still returns
        /// false.
        /// </summary>
        public bool existsInRepository(string candidate, bool addIfNotPresent)
        {
            foreach (RadListDataItem item in this.AutoCompleteItems)
            {
                if (item.Text.Equals(candidate))
                {
                    return true;
                }
            }
            if (addIfNotPresent)
            {
                this.AutoCompleteItems.Add(new RadListDataItem(candidate, candidate));
            }
            return false;
        }        
      
    }

}
