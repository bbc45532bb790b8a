/*
 * Colour table that follows the Windows theme: the strip gradient runs from ControlLight through
 * Control to ControlDark.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Leap.Timesheet.Common.Controls
{
    public class SheetViewToolStripColors : ProfessionalColorTable
    {
        #region Override the colors for our Interface:

        // Only needed for *gradient* values:

        // General - Note: These are always in PAIRS!
        public override Color ToolStripGradientBegin { get { return System.Drawing.SystemColors.ControlLight; } }
        public override Color ToolStripGradientEnd { get { return System.Drawing.SystemColors.ControlDark; } }
        public override Color ToolStripGradientMiddle { get { return System.Drawing.SystemColors.Control; } }

        /// <summary>
        /// Pressed menu items reuse the selected gradient, so a pressed item looks the same as a
        /// highlighted one; the middle colour also takes the begin colour.
        /// </summary>
        public override Color MenuItemPressedGradientBegin { get { return MenuItemSelectedGradientBegin; } }
        public override Color MenuItemPressedGradientEnd { get { return MenuItemSelectedGradientEnd; } }
        public override Color MenuItemPressedGradientMiddle { get { return MenuItemSelectedGradientBegin; } }
        
        /// <summary>
        /// The image margin repeats the strip's own gradient, so menu icon columns blend with the
        /// toolbar.
        /// </summary>
        public override Color ImageMarginGradientBegin { get { return ToolStripGradientBegin; } }
        public override Color ImageMarginGradientMiddle { get { return ToolStripGradientMiddle; } }
        public override Color ImageMarginGradientEnd { get { return ToolStripGradientEnd; } }

        #endregion 
    }
}
