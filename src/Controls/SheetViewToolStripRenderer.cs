/*
 * Professional renderer driven by SheetViewToolStripColors that keeps rounded corners and adds no
 * drawing overrides of its own.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Leap.Timesheet.Common.Controls
{
    public class SheetViewToolStripRenderer : ToolStripProfessionalRenderer
    {
        public SheetViewToolStripRenderer()
            : base(new SheetViewToolStripColors())
        {
            this.RoundedEdges = true;
        }
    }
}
