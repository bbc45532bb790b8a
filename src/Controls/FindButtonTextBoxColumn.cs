/*
 * Grid column whose cells edit through FindTextBox by way of its FindButtonTextBoxCell template,
 * so Ctrl+F in any cell of the column raises Find.
 */
using System;
using System.Windows.Forms;
using log4net;


namespace Leap.Timesheet.Common.Controls
{
    public class FindButtonTextBoxColumn : DataGridViewColumn
    {
        public FindButtonTextBoxColumn()
            : base(new FindButtonTextBoxCell())
        {
        }


        //   Gets or sets the cell template that is used to create new cells.
        //
        // Exceptions:
        //   T:System.InvalidCastException:
        //     The cell is not a FindButtonTextBoxCell.
        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // Null is accepted. Any other template must be a type FindButtonTextBoxCell can be
                // assigned to, otherwise InvalidCastException stops the change before the base
                // template is replaced.
                if (value != null &&
                    !value.GetType().IsAssignableFrom(typeof(FindButtonTextBoxCell)))
                {
                    throw new System.InvalidCastException("Must be a FindButtonTextBoxCell");
                }
                base.CellTemplate = value;
            }
        }

    }

}
