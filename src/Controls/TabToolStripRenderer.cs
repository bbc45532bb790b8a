/*
 * Renderer for TabToolStrip with square corners and TabColorTable colours.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Leap.Timesheet.Common.Controls
{
    public class TabToolStripRenderer : ToolStripProfessionalRenderer
    {
        public TabToolStripRenderer()
            : base(new TabColorTable())
        {
            // gradient needs straight edges..
            this.RoundedEdges = false;
        }

        protected override void InitializeItem(ToolStripItem item)
        {
            base.InitializeItem(item);
            // Zero margin on every item this renderer initializes, so neighbouring tabs touch with
            // no gap between them.
            item.Margin = new Padding(0);
        }
    }
}
