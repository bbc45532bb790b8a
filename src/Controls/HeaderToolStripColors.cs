/*
 * Colour table for HeaderToolStripRenderer. Its strip background gradient runs from LightSteelBlue
 * to White, and the middle colour, used where the base professional renderer draws, repeats
 * LightSteelBlue.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Leap.Timesheet.Common.Controls
{
    public class HeaderToolStripColors : ProfessionalColorTable
    {
        
        #region Override the colors for our Interface:

        // Only needed for *gradient* values:

        // General - Note: These are always in PAIRS!
        public override Color ToolStripGradientBegin { get { return Color.LightSteelBlue; } }
        public override Color ToolStripGradientEnd { get { return Color.White; } }
        public override Color ToolStripGradientMiddle { get { return Color.LightSteelBlue; } }
        #endregion 
    }
}
