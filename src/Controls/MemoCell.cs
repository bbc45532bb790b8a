/*
 * Grid cell for long notes whose editor grows past the cell while typing. When the grid positions
 * the editor, PositionEditingPanel measures the current edited text and stretches the panel right
 * and down to fit it, never smaller than the cell and never beyond the grid's remaining space.
 * PositionEditingControl then moves the MemoTextBox editor into the rectangle that comes back.
 * Word wrap is forced on for editing, so measurement and display agree on line breaks.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using log4net;

namespace Leap.Timesheet.Common.Controls
{
    public class MemoCell : DataGridViewTextBoxCell
    {
        public override void InitializeEditingControl(int rowIndex, object
            initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {

            // wrap text as we need word wrapping
            dataGridViewCellStyle.WrapMode = DataGridViewTriState.True;

            // Important to call the base class method
            base.InitializeEditingControl(rowIndex, initialFormattedValue,
                dataGridViewCellStyle);

        }

        // From the base DataGridViewTextBoxCell - called when the grid needs to be redrawn
        public override void PositionEditingControl(
            bool setLocation,
            bool setSize,
            Rectangle cellBounds,
            Rectangle cellClip,
            DataGridViewCellStyle cellStyle,
            bool singleVerticalBorderAdded,
            bool singleHorizontalBorderAdded,
            bool isFirstDisplayedColumn,
            bool isFirstDisplayedRow)
        {
            // return the rectangle for our memo cell panel
            Rectangle memoRect = this.PositionEditingPanel(cellBounds, cellClip,
                cellStyle, singleVerticalBorderAdded,
                singleHorizontalBorderAdded, isFirstDisplayedColumn,
                isFirstDisplayedRow);

            // Places the editor in the rectangle returned by the base panel positioning, so it
            // follows the enlarged panel rather than the original cell.
            DataGridView.EditingControl.Location = new Point(memoRect.X, memoRect.Y);
            DataGridView.EditingControl.Size = new Size(memoRect.Width, memoRect.Height);

        }

        public override Rectangle PositionEditingPanel(
            Rectangle cellBounds,
            Rectangle cellClip,
            DataGridViewCellStyle cellStyle,
            bool singleVerticalBorderAdded,
            bool singleHorizontalBorderAdded,
            bool isFirstDisplayedColumn,
            bool isFirstDisplayedRow)
        {

            // Grow the editing panel to fit the text
            string textValue = (string)EditedFormattedValue;
            // Measuring is limited to the space from the cell's top-left corner to the grid's
            // bottom-right corner.
            SizeF maxArea = MaxSize(cellBounds.Location);
            Size viewableTextSize = MeasureString(textValue, cellStyle.Font, maxArea, cellBounds);

            // The maximum keeps the editor at least as large as the cell. A cell 22 high holding
            // one short line stays 22 high, while four lines measured at 60 give a 60-high panel.
            int width = Math.Max(viewableTextSize.Width, cellBounds.Width);
            int height = Math.Max(viewableTextSize.Height, cellBounds.Height);

            Rectangle spaceToCoverBorders = new Rectangle(cellBounds.Location,
                new Size(width, height));

            // The enlarged rectangle is passed as both bounds and clip, so the base does not clip
            // the panel back to the visible cell.
            return base.PositionEditingPanel(spaceToCoverBorders, spaceToCoverBorders,
                cellStyle, singleVerticalBorderAdded, singleHorizontalBorderAdded,
                isFirstDisplayedColumn, isFirstDisplayedRow);
        }

        // the editable control - our MemoTextBox
        public override Type EditType
        {
            get
            {
                return typeof(MemoTextBox);
            }
        }

        public Size MeasureString(string value, Font font, SizeF maxArea, Rectangle cellBounds)
        {

            // The given area is unconstrained; the editing control determines its own dimensions 
            // and passes this area value on PositionEditingPanel.  
            // You need not use the value given; but an excessive value will lead to an ugly display.

            Graphics g = Graphics.FromHwnd(DataGridView.Handle);
            int LineHeight = 13;

            // Convert.ToInt32 rounds, so a 200-pixel area gives 15 lines, then 14 after one line
            // is held back.
            int totalLines = Convert.ToInt32(maxArea.Height / LineHeight) - 1;

            // use appropriate function if you are measuring strings 
            int charactersFitted, linesFilled;
            StringFormat format = new StringFormat(StringFormatFlags.MeasureTrailingSpaces);
            Size viewableTextSize =
                g.MeasureString(value, font, maxArea, format, out charactersFitted,
                out linesFilled).ToSize();
            format.Dispose();
            g.Dispose();

            // MeasureString ignores a blank last line,
            // adjust the results explicit to equal user expectations
            if (value.EndsWith(Environment.NewLine))
                linesFilled += 1;

            // Height is rebuilt from the line count, not from the measured pixels: 3 lines give 13
            // * 3 + 8 = 47, and the count is capped at totalLines. The width from MeasureString is
            // kept.
            linesFilled = Math.Min(linesFilled, totalLines);
            viewableTextSize.Height = (LineHeight * linesFilled) + 8;

            return viewableTextSize;
        }

        private SizeF MaxSize(Point relativeLocation)
        {

            // Space left in the grid from the given location
            Size maxSize = DataGridView.Size;
            // Clamped at zero, so a cell positioned past the grid's edge yields an empty area
            // instead of a negative size.
            int w = Math.Max(0, maxSize.Width - relativeLocation.X);
            int h = Math.Max(0, maxSize.Height - relativeLocation.Y);
            return new SizeF(w, h);
        }
    }
}
