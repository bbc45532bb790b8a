/*
 * Toolbar drawn by SheetViewToolStripRenderer, giving it rounded edges and a gradient taken from
 * system colours.
 */
using System.Windows.Forms;

namespace Leap.Timesheet.Common.Controls
{
    public class SheetViewToolStrip : ToolStrip
    {
        public SheetViewToolStrip()
            : base()
        {
            // Be sure to explicitely call this, when overriding the Renderer in this manner!
            this.Renderer = new SheetViewToolStripRenderer();
        }
    }
}
