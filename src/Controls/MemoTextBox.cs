/*
 * Multi-line editor for MemoCell, built on the RapidSpell AYTTextBox and implementing the grid's
 * editing-control contract by hand. The grid hands it the grid, the row and the cell style. Each
 * text change crops very long input, marks the cell dirty through the stored grid reference, and
 * switches the vertical scroll bar on or off to match the line count. EditingControlWantsInputKey
 * decides which navigation and editing keys stay in the box and which go to the grid for moving
 * between cells.
 */
using System;
using Keyoti.RapidSpell;
using System.Windows.Forms;
using System.Drawing;


namespace Leap.Timesheet.Common.Controls
{
    // Based on MSDN TextBoxCellSample; a vertical scroll bar is shown
    // only when the text does not fit
    [CLSCompliant(false)]
    public class MemoTextBox : AYTTextBox, IDataGridViewEditingControl
    {
        // The following constants are ripped off from .NET 2.0 where these help
        // indentify individual flags on the DataGridViewContentAlignment type
        private const DataGridViewContentAlignment anyTop =
            DataGridViewContentAlignment.TopLeft
            | DataGridViewContentAlignment.TopCenter
            | DataGridViewContentAlignment.TopRight;
        /// <summary>
        /// Each mask combines three alignments that share a row or a column, so one AND tests an
        /// alignment against all three. anyTop feeds the reposition flag; anyRight and anyCenter
        /// feed the text alignment.
        /// </summary>
        private const DataGridViewContentAlignment anyRight =
            DataGridViewContentAlignment.TopRight
            | DataGridViewContentAlignment.MiddleRight
            | DataGridViewContentAlignment.BottomRight;
        private const DataGridViewContentAlignment anyCenter =
            DataGridViewContentAlignment.TopCenter
            | DataGridViewContentAlignment.MiddleCenter
            | DataGridViewContentAlignment.BottomCenter;

        /// <summary>
        /// Set by the grid through EditingControlDataGridView. ApplyCellStyleToEditingControl and
        /// NotifyDataGridViewOfValueChange both dereference it, so it must be assigned before
        /// either of them runs.
        /// </summary>
        DataGridView _dataGridView;
        Int32 _rowIndex;

        //these are working variables to allow us to determine
        //alignment and any positioning issues
        bool _valueChanged;
        /// <summary>
        /// _valueChanged is set on every text change and read by the PageUp/PageDown rule.
        /// _repositionOnValueChange is computed from the style and handed back to the grid.
        /// </summary>
        bool _repositionOnValueChange;

        /// <summary>
        /// Apply the datagrid style to ourselves
        /// </summary>
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.Font = dataGridViewCellStyle.Font;

            //
            // We noticed underneath popup might look through childs with transparency - the panel that
            // actually holds this control is transparent thus making the text hard to read.
            // A simple workaround is to take A out of the RGBA at this point.
            //
            if (dataGridViewCellStyle.BackColor.A < 255)
            {
                // Keeps the RGB but forces alpha to 255, and paints the panel the same colour so
                // nothing shows through behind the editor.
                Color c = Color.FromArgb(255, dataGridViewCellStyle.BackColor);

                this.BackColor = c;
                _dataGridView.EditingPanel.BackColor = c;
            }
            else
            {
                this.BackColor = dataGridViewCellStyle.BackColor;
            }

            this.ForeColor = dataGridViewCellStyle.ForeColor;

            //wrapping word auto wrap
            if (dataGridViewCellStyle.WrapMode == DataGridViewTriState.True)
                this.WordWrap = true;

            // TranslateAlignment drops the vertical part, which only feeds the reposition flag
            // below. A wrapped MiddleLeft cell sets that flag; a TopLeft cell does not.
            this.TextAlign = TranslateAlignment(dataGridViewCellStyle.Alignment);

            //Only need to worry about positioning the textbox if we are
            //wrapping lines and not top-aligned.
            _repositionOnValueChange =
                dataGridViewCellStyle.WrapMode == DataGridViewTriState.True &&
                (dataGridViewCellStyle.Alignment & anyTop) == 0;
            this.BorderStyle = BorderStyle.Fixed3D;
        }

        /// <summary>
        /// Right is tested before center, so MiddleRight maps to Right, BottomCenter to Center, and
        /// any left or unset alignment to Left.
        /// </summary>
        private static HorizontalAlignment TranslateAlignment(DataGridViewContentAlignment align)
        {
            // This translates DataGridViewContentAlignment to HorizontalAlignment
            if ((align & anyRight) != 0)
                return HorizontalAlignment.Right;
            else if ((align & anyCenter) != 0)
                return HorizontalAlignment.Center;
            else
                return HorizontalAlignment.Left;
        }

        #region IDataGridViewEditingControl Members

        // Implementation of the IDataGridViewEditingControl interface
        public DataGridView EditingControlDataGridView
        {
            get
            {
                return _dataGridView;
            }
            set
            {
                _dataGridView = value;
            }
        }

        public object EditingControlFormattedValue
        {
            get
            {
                return this.GetEditingControlFormattedValue
                    (DataGridViewDataErrorContexts.Formatting);
            }
            set
            {
                // The cast throws InvalidCastException for a non-string value; null is allowed.
                this.Text = (string)value;
            }
        }

        public int EditingControlRowIndex
        {
            get
            {
                return _rowIndex;
            }
            set
            {
                _rowIndex = value;
            }
        }

        public bool EditingControlValueChanged
        {
            get
            {
                return _valueChanged;
            }
            set
            {
                _valueChanged = value;
            }
        }

        /// <summary>
        /// Returning true keeps the key in this box. Keys that leave the switch go to the grid,
        /// unless the grid itself declines them through the final !dataGridViewWantsInputKey.
        /// </summary>
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Let the DataGridView know about the keys it needs to know about
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Prior: //pgup
                case Keys.Next: //pgdown
                    // Page keys stay in the box only after the text has changed during this edit;
                    // otherwise the final rule decides.
                    if (_valueChanged)
                    {
                        return true;
                    }
                    break;

                case Keys.Space:
                    return true;
                case Keys.End:
                case Keys.Home:
                    // Home and End stay in the box unless the whole text is selected; with
                    // everything selected they fall through to the grid.
                    if (SelectionLength != Text.Length)
                    {
                        return true;
                    }
                    break;
                case Keys.Left:
                    if (RightToLeft == RightToLeft.No
                        && (SelectionLength != 0 || SelectionStart != 0))
                    {
                        //  Intermediate textbox state.  Textbox will handle
                        //  Left
                        return true;
                    }
                    else if (RightToLeft == RightToLeft.Yes
                        && (SelectionLength != 0 || SelectionStart != Text.Length))
                    {
                        //  Intermediate textbox state.  Textbox will handle
                        //  Left in this case.
                        return true;
                    }
                    break;
                case Keys.Up:
                    if (GetLineFromCharIndex(SelectionStart) > 0)
                    {
                        return true;
                    }
                    break;
                case Keys.Right:
                    if (RightToLeft == RightToLeft.No
                        && (SelectionLength != 0 || SelectionStart != Text.Length))
                    {
                        //  Intermediate textbox state.  Textbox will handle
                        //  Right
                        return true;
                    }
                    else if (RightToLeft == RightToLeft.Yes
                        && (SelectionLength != 0 || SelectionStart != 0))
                    {
                        //  Intermediate textbox state.  Textbox will handle
                        //  Right in this case.
                        return true;
                    }
                    break;
                case Keys.Down:
                    int firstLine = GetLineFromCharIndex(SelectionStart);
                    int lastLine = GetLineFromCharIndex(Text.Length);
                    if (firstLine < lastLine)
                    {
                        return true;
                    }
                    break;
                case Keys.Delete:
                    // Delete stays in the box when there is a selection or a character after the
                    // caret; at the very end of the text it falls through.
                    if (SelectionLength > 0 || SelectionStart < Text.Length)
                    {
                        //  Intermediate textbox state.  Textbox will handle
                        //  Delete
                        return true;
                    }
                    break;
                case Keys.Return:
                    // Together these return true whenever the box is Multiline and AcceptsReturn,
                    // with or without Shift, so Enter adds a new line. Otherwise Enter goes to the
                    // grid.
                    if ((keyData & (Keys.Shift | Keys.Alt | Keys.Control)) == Keys.Shift
                        && Multiline
                        && AcceptsReturn)
                    {
                        return true;
                    }
                    if (Multiline && AcceptsReturn)
                    {
                        return true;
                    }
                    break;
            }

            // We probably want the DataGridView to handle the remaining keystrokes.
            return !dataGridViewWantsInputKey;
        }

        public Cursor EditingPanelCursor
        {
            get
            {
                return Cursors.Default;
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return Text;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            // Moves the caret after the last character, without selecting, so typing continues the
            // note.
            SelectionStart = Text.Length;
        }

        public bool RepositionEditingControlOnValueChange
        {
            get
            {
                return _repositionOnValueChange;
            }
        }

        #endregion

        private void NotifyDataGridViewOfValueChange()
        {
            _valueChanged = true;
            // Marks the current cell dirty, so the grid treats the edit as a pending change.
            _dataGridView.NotifyCurrentCellDirty(true);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // Crop text on large values to 30000 characters - which works until ~ 40000
            if (!string.IsNullOrEmpty(Text)
                && Text.Length > 30000)
            {
                // Assigning Text raises TextChanged again when the value differs, so this method
                // re-enters with the cropped text before the outer call continues.
                Text = GeneralUtilities.CropText(Text, 0, 30000);
            }
            
            base.OnTextChanged(e);

            // Runs after base.OnTextChanged, so handlers see the new text first; the scroll-bar
            // check then measures the final text.
            NotifyDataGridViewOfValueChange();

            SetAutoScrollBar();

        }

        void SetAutoScrollBar()
        {

            bool needVScrollBar = NeedsVerticalScrollBar();

            // Any value other than None counts as having a bar. The property is assigned only on a
            // mismatch, so typing does not reset the scroll bars on every keystroke.
            bool hasVScrollBar = (ScrollBars != ScrollBars.None);

            // If these are different, we must set a new value.
            if (hasVScrollBar != needVScrollBar)
            {
                ScrollBars = needVScrollBar ? ScrollBars.Vertical : ScrollBars.None;
            }
        }

        bool NeedsVerticalScrollBar()
        {
            int totalLines = GetLineFromCharIndex(Text.Length);
            if (totalLines < 2)
            {
                return false;
            }
            int lineHeight = GetLineHeight();
            if (lineHeight <= 0)
            {
                return false;
            }
            // Example: last line index 4 at a 13-pixel line height gives 52, and a 50-pixel client
            // area leaves 46, so the bar appears.
            int totalLineHeight = totalLines * lineHeight;

            int adjustedClientHeight = ClientSize.Height - 4; // Four pixels for the border

            return totalLineHeight > adjustedClientHeight;


        }

        // Get the line height for the current font.
        int GetLineHeight()
        {
            Point p1 = GetPositionFromCharIndex(0);
            int heightLine0 = p1.Y;
            Point p2 = GetPositionFromCharIndex(GetFirstCharIndexFromLine(1));
            int heightLine1 = p2.Y;

            int lineHeight = heightLine1 - heightLine0;

            return lineHeight;

        }

    }
}
