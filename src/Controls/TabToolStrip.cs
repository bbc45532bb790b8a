/*
 * Toolbar for tab-style items, drawn by TabToolStripRenderer in solid SteelBlue with the items
 * packed edge to edge.
 */
using System.Windows.Forms;

namespace Leap.Timesheet.Common.Controls
{
    public class TabToolStrip : ToolStrip
    {
        public TabToolStrip()
            : base()
        {
            this.Renderer = new TabToolStripRenderer();
        }
    }
}
