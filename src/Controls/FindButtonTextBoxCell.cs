/*
 * Text cell whose editor, created by the grid from EditType, is the Ctrl+F-aware FindTextBox.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Leap.Timesheet.Common.Controls
{
    public class FindButtonTextBoxCell : DataGridViewTextBoxCell
    {
        public override Type EditType
        {
            get { return typeof(FindTextBox); }
        }
    }
}
