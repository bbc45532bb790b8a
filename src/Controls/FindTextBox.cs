/*
 * Grid text editing control that turns Ctrl+F into a Find event, so the hosting form can start a
 * search while a cell is being edited.
 */
using System;
using System.Windows.Forms;
using Keyoti.RapidSpell;

namespace Leap.Timesheet.Common.Controls
{
    public class FindTextBox : DataGridViewTextBoxEditingControl
    {
        public event EventHandler Find;
        
        private void OnFind()
        {
            if (Find != null)
            {
                Find(this, new EventArgs());
            }
        }

        public override bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Only the Control bit is tested, so Ctrl+Shift+F also matches. Returning true keeps
            // the key in the editor, so the grid does not act on it; every other key follows the
            // standard text box rules.
            if ((keyData & Keys.Control) == Keys.Control
                && (keyData & Keys.KeyCode) == Keys.F)
            {
                OnFind();
                return true;
            }
            return base.EditingControlWantsInputKey(keyData, dataGridViewWantsInputKey);
        }
    }
}
