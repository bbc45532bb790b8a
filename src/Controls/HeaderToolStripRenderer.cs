/*
 * Paints header toolbars. The strip gets a diagonal gradient from the colour table's begin colour
 * to its end colour, and each button gets its own vertical gradient, a three-sided dark border and
 * a blue underline. Both overrides let the base renderer draw first and then paint over it. Both
 * also log and swallow any exception, so a drawing failure does not stop the form's painting.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Leap.Timesheet.Common.Controls
{
    public class HeaderToolStripRenderer : ToolStripProfessionalRenderer
    {
        public HeaderToolStripRenderer()
            : base(new HeaderToolStripColors())
        {
            // gradient needs straight edges..
            this.RoundedEdges = false;
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            try
            {
                base.OnRenderToolStripBackground(e);

                // Create a Gradient-Effect. Therefore use a Linear-Brush:
                ToolStrip ToolStrip = e.ToolStrip;
                Graphics g = e.Graphics;
                Rectangle Bounds = new Rectangle(Point.Empty, ToolStrip.Size);
                
                // LinearGradientBrush rejects a rectangle with zero width or height, which a strip
                // has while collapsed or before layout, so the fill is skipped then.
                if (Bounds.Width > 0 && Bounds.Height > 0)
                {
                    // ForwardDiagonal runs from the top-left corner in the begin colour to the
                    // bottom-right corner in the end colour.
                    using (Brush Brush = new LinearGradientBrush(Bounds, this.ColorTable.ToolStripGradientBegin,
                        this.ColorTable.ToolStripGradientEnd, LinearGradientMode.ForwardDiagonal))
                    {
                        // Go and fill your area...
                        g.FillRectangle(Brush, Bounds);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError("HeaderToolStrip:OnRenderToolStripBackground - Error in rendering toolstrip background.", ex);
            }
        }

        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            try
            {
                // You may want to offer the default first:
                base.OnRenderButtonBackground(e);

                // Checked buttons get a different gradient than unchecked ones.
                Color ColorBegin, ColorEnd;
                ToolStripButton Button = e.Item as ToolStripButton;

                // The brush below takes ColorEnd first, so ColorEnd is the top colour and
                // ColorBegin the bottom. An unchecked button shades from its RGB value at the top
                // down to LightSteelBlue; a checked one starts at ControlLightLight.
                if (Button.Checked)
                {
                    // Different behavior: The button is checked:
                    ColorBegin = Color.FromArgb(235, 233, 227);
                    ColorEnd = SystemColors.ControlLightLight;
                }
                else
                {
                    ColorBegin = Color.LightSteelBlue;
                    ColorEnd = Color.FromArgb(214, 225, 238);
                }

                // Create a Brush - use a LinearGradientBrush:
                Brush Brush;
                // Grows the content rectangle by 2 pixels on each side so the gradient reaches
                // under the border lines drawn next.
                Rectangle Bounds = Rectangle.Inflate(e.Item.ContentRectangle, 2, 2);
                using (Brush = new LinearGradientBrush(Bounds, ColorEnd, ColorBegin, LinearGradientMode.Vertical))
                {
                    // Fill Background:
                    e.Graphics.FillRectangle(Brush, Bounds);
                }

                // Defaults to 0,0
                int x = 0;
                int y = 0;
                // Defaults to the size of the current item without borders..
                int x2 = e.Item.Width;
                int y2 = e.Item.Height;

                // Draw a border around the item ( only on 3 edges) - not bottom.

                Pen pen;
                Color BorderColor = Color.FromArgb(102, 102, 102);
                using (pen = new Pen(BorderColor))
                {
                    // Coordinates are in the item's own space from 0,0. The top line starts one
                    // pixel in and the side lines one pixel down, leaving the corners open. With
                    // Width 60 the right line sits at x = 59.
                    e.Graphics.DrawLine(pen, x, y + 1, x, y2);      // Left
                    e.Graphics.DrawLine(pen, x2 - 1, y2, x2 - 1, y + 1);      // Right
                    e.Graphics.DrawLine(pen, x + 1, y, x2 - 1, y);     // Top
                }

                // Draw a line below the item

                using (pen = new Pen(Color.SteelBlue))
                {
                    // Drawn on the item's bottom row, Height - 1, across the full width.
                    e.Graphics.DrawLine(pen, x, y2 - 1, x2, y2 - 1);
                }

            }
            catch (Exception ex)
            {
                LogHelper.LogError("HeaderToolStrip:OnRenderButtonBackground - Error in rendering button background.", ex);
            }
        }
    }
}
