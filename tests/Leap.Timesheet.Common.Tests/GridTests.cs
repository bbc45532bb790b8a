/*
 * Exercises the grid editing controls on a shown form. Shown adds a column and rows to a grid,
 * puts the grid on the form and makes the first cell current. Editor then builds that cell's
 * editing control from its EditType and attaches it to the grid, and MemoEditor prepares a memo
 * box with a size, a text and a cleared change flag. The tests ask the editors which keys they
 * keep, apply cell styles, set text and measure cells, and they check the find grid's key handling
 * through a subclass that exposes its protected key methods.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Leap.Timesheet.Common.Controls;
using Xunit;

namespace Leap.Timesheet.Common.Tests
{
    public class GridTests : IDisposable
    {
        /// <summary>
        /// Makes the protected ProcessDialogKey and ProcessDataGridViewKey callable from the tests.
        /// </summary>
        private class KeyFindGrid : FindDataGridView
        {
            public bool DialogKey(Keys keyData)
            {
                return ProcessDialogKey(keyData);
            }

            public bool GridKey(Keys keyData)
            {
                return ProcessDataGridViewKey(new KeyEventArgs(keyData));
            }
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh form, which
        /// Dispose closes.
        /// </summary>
        private readonly Form _form = new Form();

        public void Dispose()
        {
            _form.Close();
        }

        private T Shown<T>(T grid, DataGridViewColumn column, params string[] values) where T : DataGridView
        {
            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = false;
            grid.Columns.Add(column);
            foreach (string value in values)
            {
                grid.Rows.Add(value);
            }
            _form.Controls.Add(grid);
            _form.Show();
            // A current cell is required because Editor reads the current cell's EditType.
            grid.CurrentCell = grid[0, 0];
            return grid;
        }

        // The editor that the grid creates from the cell's EditType. (Mono's DataGridViewTextBoxCell
        // puts its own text box in place of it, so it is created here as .NET's grid does.)
        private T Editor<T>(DataGridView grid) where T : Control, IDataGridViewEditingControl
        {
            // EditType must name a type that derives from T and has a public parameterless
            // constructor, or CreateInstance or the cast throws.
            T editor = (T)Activator.CreateInstance(grid.CurrentCell.EditType);
            editor.EditingControlDataGridView = grid;
            grid.Controls.Add(editor);
            return editor;
        }

        private MemoTextBox MemoEditor(string text)
        {
            MemoTextBox box = Editor<MemoTextBox>(Shown(new DataGridView(), new MemoColumn(), "note"));
            // A height of 60 is what later decides whether seven lines need a scroll bar.
            box.Size = new Size(200, 60);
            box.Text = text;
            // The flag is cleared after Text is set, so a test sees it set only by its own
            // changes.
            box.EditingControlValueChanged = false;
            return box;
        }

        [Fact]
        public void FindColumnEditsThroughFindTextBoxWhoseCtrlFRaisesFind()
        {
            FindTextBox box = Editor<FindTextBox>(Shown(new DataGridView(), new FindButtonTextBoxColumn(), "Smith"));
            int finds = 0;
            box.Find += delegate { finds++; };

            // Only Ctrl+F raises Find. Plain F and Ctrl+G go through the same method without
            // raising it, so the count stays at 1.
            Assert.True(box.EditingControlWantsInputKey(Keys.Control | Keys.F, true));
            box.EditingControlWantsInputKey(Keys.F, true);
            box.EditingControlWantsInputKey(Keys.Control | Keys.G, true);

            Assert.Equal(1, finds);
        }

        [Fact]
        public void ColumnsRefuseAnotherCellTemplate()
        {
            FindButtonTextBoxColumn findColumn = new FindButtonTextBoxColumn();
            MemoColumn memoColumn = new MemoColumn();

            // Each column's CellTemplate setter accepts only its own cell type and throws
            // InvalidCastException for any other, including the other library cell.
            Assert.Throws<InvalidCastException>(() => findColumn.CellTemplate = new DataGridViewButtonCell());
            Assert.Throws<InvalidCastException>(() => memoColumn.CellTemplate = new FindButtonTextBoxCell());
            findColumn.CellTemplate = new FindButtonTextBoxCell();
            memoColumn.CellTemplate = new MemoCell();
            Assert.IsType<MemoCell>(memoColumn.CellTemplate);
        }

        [Fact]
        public void FindGridKeepsReturnButMovesOnOtherKeys()
        {
            KeyFindGrid grid = Shown(new KeyFindGrid(), new DataGridViewTextBoxColumn(), "Smith", "Jones");

            // Return is handled neither as a dialog key nor by the grid, so the current row stays
            // at 0. Down is handled and moves the current row to 1.
            Assert.False(grid.DialogKey(Keys.Return));
            Assert.False(grid.GridKey(Keys.Return));
            Assert.Equal(0, grid.CurrentCell.RowIndex);
            Assert.True(grid.GridKey(Keys.Down));
            Assert.Equal(1, grid.CurrentCell.RowIndex);
        }

        [Fact]
        public void MemoKeysThatMoveTheCaretStayInTheBoxUntilItCannotMove()
        {
            // The text has two lines, so the caret can move down from the start and up from the
            // end.
            MemoTextBox box = MemoEditor("first line\r\nsecond");

            // At position 0 the box keeps Right, Down, Home and Delete but gives Left back to the
            // grid.
            box.SelectionStart = 0;
            Assert.False(box.EditingControlWantsInputKey(Keys.Left, true));
            Assert.True(box.EditingControlWantsInputKey(Keys.Right, true));
            Assert.True(box.EditingControlWantsInputKey(Keys.Down, true));
            Assert.True(box.EditingControlWantsInputKey(Keys.Home, true));
            Assert.True(box.EditingControlWantsInputKey(Keys.Delete, true));

            // At the end the box keeps Left and Up but gives Right, Down and Delete back to the
            // grid.
            box.SelectionStart = box.Text.Length;
            Assert.True(box.EditingControlWantsInputKey(Keys.Left, true));
            Assert.True(box.EditingControlWantsInputKey(Keys.Up, true));
            Assert.False(box.EditingControlWantsInputKey(Keys.Right, true));
            Assert.False(box.EditingControlWantsInputKey(Keys.Down, true));
            Assert.False(box.EditingControlWantsInputKey(Keys.Delete, true));

            // With the whole text selected, End goes to the grid.
            box.Text = "note";
            box.SelectAll();
            Assert.False(box.EditingControlWantsInputKey(Keys.End, true));
        }

        [Fact]
        public void MemoPageSpaceReturnAndOtherKeys()
        {
            MemoTextBox box = MemoEditor("note");

            Assert.True(box.EditingControlWantsInputKey(Keys.Space, true));
            // With the text just set and the change flag cleared, Page Down goes to the grid.
            // After the text changes and AcceptsReturn is on, Page Up and Shift+Return stay in the
            // box.
            Assert.False(box.EditingControlWantsInputKey(Keys.Next, true));
            Assert.False(box.EditingControlWantsInputKey(Keys.Return, true));
            // Tab is given to the grid when the grid wants it, and kept by the box when the grid
            // does not.
            Assert.False(box.EditingControlWantsInputKey(Keys.Tab, true));
            Assert.True(box.EditingControlWantsInputKey(Keys.Tab, false));

            box.Text = "changed note";
            box.AcceptsReturn = true;
            Assert.True(box.EditingControlWantsInputKey(Keys.Prior, true));
            Assert.True(box.EditingControlWantsInputKey(Keys.Return | Keys.Shift, true));
        }

        [Fact]
        public void MemoTakesTheCellStyle()
        {
            MemoTextBox box = MemoEditor("note");
            DataGridViewCellStyle style = new DataGridViewCellStyle
            {
                BackColor = Color.LightYellow,
                ForeColor = Color.Navy,
                Font = new Font(FontFamily.GenericSansSerif, 11f),
                WrapMode = DataGridViewTriState.True,
                Alignment = DataGridViewContentAlignment.MiddleRight
            };

            // MiddleRight alignment maps to Right and TopCenter to Center. Repositioning on value
            // change is on for the middle-aligned, wrapped style and off once the alignment is at
            // the top.
            box.ApplyCellStyleToEditingControl(style);

            Assert.Equal(Color.LightYellow, box.BackColor);
            Assert.Equal(Color.Navy, box.ForeColor);
            Assert.Equal(style.Font, box.Font);
            Assert.True(box.WordWrap);
            Assert.Equal(HorizontalAlignment.Right, box.TextAlign);
            Assert.Equal(BorderStyle.Fixed3D, box.BorderStyle);
            Assert.True(box.RepositionEditingControlOnValueChange);

            style.Alignment = DataGridViewContentAlignment.TopCenter;
            box.ApplyCellStyleToEditingControl(style);
            Assert.Equal(HorizontalAlignment.Center, box.TextAlign);
            Assert.False(box.RepositionEditingControlOnValueChange);
        }

        [Fact]
        public void MemoCropsLongTextAndShowsTheScrollBarOnlyWhenNeeded()
        {
            MemoTextBox box = MemoEditor("one");
            // One line fits in 60 pixels, so no scroll bar is shown.
            Assert.Equal(ScrollBars.None, box.ScrollBars);

            // Seven lines overflow the height, so the vertical bar appears, and setting Text marks
            // the value as changed.
            box.Text = "1\r\n2\r\n3\r\n4\r\n5\r\n6\r\n7";
            Assert.Equal(ScrollBars.Vertical, box.ScrollBars);
            Assert.True(box.EditingControlValueChanged);

            box.Text = "two";
            Assert.Equal(ScrollBars.None, box.ScrollBars);

            // Text longer than 30000 characters is cut to 30000.
            box.Text = new string('x', 30005);
            Assert.Equal(30000, box.Text.Length);
        }

        [Fact]
        public void MemoCellMeasuresThirteenPixelLinesWithinTheGrid()
        {
            DataGridView grid = Shown(new DataGridView(), new MemoColumn(), "note");
            MemoCell cell = (MemoCell)grid[0, 0];
            Rectangle bounds = grid.GetCellDisplayRectangle(0, 0, false);

            // Each line counts 13 pixels plus 8 of padding, so three lines give 47. A trailing
            // newline counts as a third line.
            Assert.Equal(13 * 3 + 8, cell.MeasureString("a\r\nb\r\nc", grid.Font, new SizeF(300, 200), bounds).Height);
            Assert.Equal(13 * 3 + 8, cell.MeasureString("a\r\nb" + Environment.NewLine, grid.Font, new SizeF(300, 200), bounds).Height);
            // Five lines would need 73 pixels, but the limit is 40. Two lines give 34 and three
            // would give 47, so the height stops at 34.
            Assert.Equal(13 * 2 + 8, cell.MeasureString("1\r\n2\r\n3\r\n4\r\n5", grid.Font, new SizeF(300, 40), bounds).Height);
        }
    }
}
