/*
 * Grid key handling for editing row after row. Down or Return commits the current edit, makes the
 * next row current and opens its editor; Up does the same towards the previous row. Any other key,
 * or a move past the first or last row, is left to the base behaviour.
 */
using System;
using System.Linq;
using Telerik.WinControls.UI;

namespace GuiTemplates {
    public class NextCellEditGridBehaviour : BaseGridBehavior
    {
        public override bool ProcessKey(System.Windows.Forms.KeyEventArgs keys)
        {
            bool isProcessed = false;
            if (keys.KeyCode == System.Windows.Forms.Keys.Down || keys.KeyCode == System.Windows.Forms.Keys.Return)
            {

                isProcessed = moveNext();
            }
            else if(keys.KeyCode == System.Windows.Forms.Keys.Up)
            {
                isProcessed = movePrevious();
            }

            // Only keys this class did not act on reach the base, so a move is not done twice.
            if (!isProcessed)
            {
                isProcessed = base.ProcessKey(keys);
            }

            return isProcessed;	
        }

        private bool moveNext()
        {
            // Committing first keeps the typed value from being lost when the current row changes.
            this.GridControl.EndEdit();

            // Example: with 5 rows, indexes 0 to 3 move down; index 4 is the last row, so nothing
            // moves.
            if (this.GridControl.CurrentRow.Index >= 0 && this.GridControl.CurrentRow.Index < this.GridControl.Rows.Count - 1)
            {
                this.GridControl.Rows[this.GridControl.CurrentRow.Index + 1].IsCurrent = true;
                this.GridControl.BeginEdit();
                return true;
            }

            return false;
        }

        private bool movePrevious()
        {
            this.GridControl.EndEdit();

            // Row 0 has no row above it, so Up there falls through to the base behaviour.
            if (this.GridControl.CurrentRow.Index >= 1)
            {
                this.GridControl.Rows[this.GridControl.CurrentRow.Index - 1].IsCurrent = true;
                this.GridControl.BeginEdit();
                return true;
            }

            return false;
        }
    }
}
