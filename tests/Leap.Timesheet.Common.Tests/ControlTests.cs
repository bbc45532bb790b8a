/*
 * Checks the strip renderers by painting into bitmaps and sampling pixels. Laid gives each strip
 * its items, a 200 by 30 size, a handle and a layout pass. PaintBackground and PaintButton then
 * call the strip's renderer directly with a Graphics over a fresh bitmap, and AssertColor compares
 * one pixel's red, green and blue against an expected colour. The header strip is checked for its
 * background and button gradients, the sheet view strip for its system-colour gradient and rounded
 * edges, and the tab strip for its fill and the zero margin its renderer gives items.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Leap.Timesheet.Common.Controls;
using Xunit;

namespace Leap.Timesheet.Common.Tests
{
    public class ControlTests
    {
        // Mono's ToolStrip never asks its renderer to initialize an item, so the test does.
        private class ItemTabRenderer : TabToolStripRenderer
        {
            /// <summary>
            /// Makes the protected InitializeItem callable, so the test can apply the tab
            /// renderer's item setup itself.
            /// </summary>
            public void Initialize(ToolStripItem item)
            {
                InitializeItem(item);
            }
        }

        private static Bitmap PaintBackground(ToolStrip strip)
        {
            // The bitmap has the strip's size and the paint rectangle starts at 0,0, so pixel
            // coordinates match strip coordinates.
            Bitmap bitmap = new Bitmap(strip.Width, strip.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                strip.Renderer.DrawToolStripBackground(new ToolStripRenderEventArgs(g, strip, new Rectangle(Point.Empty, strip.Size), strip.BackColor));
            }
            return bitmap;
        }

        private static Bitmap PaintButton(ToolStrip strip, ToolStripItem button)
        {
            // The button must already be laid out, because an item with zero width or height would
            // make the Bitmap constructor throw.
            Bitmap bitmap = new Bitmap(button.Width, button.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                strip.Renderer.DrawButtonBackground(new ToolStripItemRenderEventArgs(g, button));
            }
            return bitmap;
        }

        /// <summary>
        /// Alpha is not compared. With an expected red of 100 and a tolerance of 8, any red from 92
        /// to 108 passes.
        /// </summary>
        private static void AssertColor(Color expected, Color actual, int tolerance)
        {
            Assert.InRange(actual.R, expected.R - tolerance, expected.R + tolerance);
            Assert.InRange(actual.G, expected.G - tolerance, expected.G + tolerance);
            Assert.InRange(actual.B, expected.B - tolerance, expected.B + tolerance);
        }

        private static T Laid<T>(T strip, params ToolStripItem[] items) where T : ToolStrip
        {
            strip.Items.AddRange(items);
            // CreateControl and PerformLayout give the items their bounds, and PaintButton sizes
            // its bitmap by them.
            strip.Size = new Size(200, 30);
            strip.CreateControl();
            strip.PerformLayout();
            return strip;
        }

        [Fact]
        public void HeaderStripPaintsItsGradientsThroughItsRenderer()
        {
            ToolStripButton plainButton = new ToolStripButton("Week");
            ToolStripButton checkedButton = new ToolStripButton("Day") { Checked = true };
            HeaderToolStrip strip = Laid(new HeaderToolStrip(), plainButton, checkedButton);

            Bitmap background = PaintBackground(strip);
            // The top-left and bottom-right corners show a background running from LightSteelBlue
            // to White.
            AssertColor(Color.LightSteelBlue, background.GetPixel(0, 0), 8);
            AssertColor(Color.White, background.GetPixel(strip.Width - 1, strip.Height - 1), 8);

            Bitmap plain = PaintButton(strip, plainButton);
            Bitmap pressed = PaintButton(strip, checkedButton);
            int middle = plainButton.Width / 2;
            // Each button is sampled one pixel in from its top and bottom to check its gradient,
            // and the checked button uses different colours. The left column and the bottom row
            // are border lines and are checked with no tolerance.
            AssertColor(Color.FromArgb(214, 225, 238), plain.GetPixel(middle, 1), 8);
            AssertColor(Color.LightSteelBlue, plain.GetPixel(middle, plainButton.Height - 2), 8);
            AssertColor(SystemColors.ControlLightLight, pressed.GetPixel(checkedButton.Width / 2, 1), 8);
            AssertColor(Color.FromArgb(235, 233, 227), pressed.GetPixel(checkedButton.Width / 2, checkedButton.Height - 2), 8);
            AssertColor(Color.FromArgb(102, 102, 102), plain.GetPixel(0, plainButton.Height / 2), 0);
            AssertColor(Color.SteelBlue, plain.GetPixel(middle, plainButton.Height - 1), 0);
        }

        [Fact]
        public void HeaderRendererLogsInsteadOfThrowingForAnItemThatIsNoButton()
        {
            ToolStripLabel label = new ToolStripLabel("Client");
            HeaderToolStrip strip = Laid(new HeaderToolStrip(), label);

            // There is no assertion: the test passes as long as painting a label's button
            // background returns without an exception.
            PaintButton(strip, label);
        }

        [Fact]
        public void SheetViewStripPaintsTheSystemColourGradient()
        {
            SheetViewToolStrip strip = Laid(new SheetViewToolStrip(), new ToolStripButton("Sheet"));

            Assert.IsType<SheetViewToolStripRenderer>(strip.Renderer);
            Assert.True(((SheetViewToolStripRenderer)strip.Renderer).RoundedEdges);
            Bitmap background = PaintBackground(strip);
            // Sampled at mid-width one pixel inside the top and bottom edges, with a tolerance of
            // 16.
            AssertColor(SystemColors.ControlLight, background.GetPixel(strip.Width / 2, 1), 16);
            AssertColor(SystemColors.ControlDark, background.GetPixel(strip.Width / 2, strip.Height - 2), 16);
        }

        [Fact]
        public void TabStripPaintsSteelBlueAndItsRendererPacksItems()
        {
            ToolStripButton tab = new ToolStripButton("Time");
            TabToolStrip strip = Laid(new TabToolStrip(), tab);

            // The margin must be zero after the item is initialised, and the background is checked
            // exactly at the strip's centre.
            new ItemTabRenderer().Initialize(tab);

            Assert.Equal(new Padding(0), tab.Margin);
            AssertColor(Color.SteelBlue, PaintBackground(strip).GetPixel(strip.Width / 2, strip.Height / 2), 0);
        }
    }
}
