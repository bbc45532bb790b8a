/*
 * Colour table whose strip gradient begin, middle and end are all SteelBlue, so the gradient
 * paints as one solid colour.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Leap.Timesheet.Common.Controls
{
    public class TabColorTable : ProfessionalColorTable
    {
        public override Color ToolStripGradientBegin { get { return Color.SteelBlue; } }
        public override Color ToolStripGradientEnd { get { return Color.SteelBlue; } }
        public override Color ToolStripGradientMiddle { get { return Color.SteelBlue; } }

    }
}
