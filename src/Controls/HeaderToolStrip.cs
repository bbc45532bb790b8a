/*
 * Toolbar that paints itself with the gradient header renderer and its matching colour table.
 */
using System.Windows.Forms;

namespace Leap.Timesheet.Common.Controls
{
    public class HeaderToolStrip : ToolStrip
    {
        public HeaderToolStrip()
            : base()
        {
            this.Renderer = new HeaderToolStripRenderer();
        }
    }
}
