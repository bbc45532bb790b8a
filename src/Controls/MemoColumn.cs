/*
 * Grid column whose cells are MemoCell notes. The constructor supplies a MemoCell template, and
 * the CellTemplate setter guards later replacements.
 */
using System;
using System.Windows.Forms;
using log4net;

namespace Leap.Timesheet.Common.Controls
{
    public class MemoColumn : DataGridViewColumn
    {
        public MemoColumn()
            : base(new MemoCell())
        {
        }

        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // Null passes through to the base. Any other template must be a type MemoCell can
                // be assigned to, otherwise InvalidCastException is thrown and the template is
                // left unchanged.
                if (value != null &&
                    !value.GetType().IsAssignableFrom(typeof(MemoCell)))
                {
                    throw new System.InvalidCastException("Must be a MemoCell");
                }
                base.CellTemplate = value;
            }
        }
    }
}
