/*
 * Example: a timesheet form built from the library's controls. The tool strips carry a few
 * buttons, the grid a client column with the Ctrl+F find editor and a notes column with the memo
 * editor, and Ctrl+F in a client cell lists the matching rows in the find grid below.
 */
using System;
using System.Windows.Forms;
using Leap.Timesheet.Common.Controls;

namespace Leap.Timesheet.Common.Example
{
    /// <summary>
    /// Main form: a client and notes grid fills the space above a read-only grid of find results,
    /// with three tool strips.
    /// </summary>
    public class TimesheetForm : Form
    {
        private readonly DataGridView _grid = new DataGridView();
        private readonly FindDataGridView _findGrid = new FindDataGridView();

        public TimesheetForm()
        {
            Text = "Timesheet";
            Width = 640;
            Height = 420;

            _grid.Dock = DockStyle.Fill;
            _grid.AllowUserToAddRows = false;
            // OnFind reads cells by this Name, so the column must keep it.
            _grid.Columns.Add(new FindButtonTextBoxColumn { Name = "Client", HeaderText = "Client", Width = 200 });
            _grid.Columns.Add(new MemoColumn { HeaderText = "Notes", Width = 320 });
            _grid.Rows.Add("Smith Legal", "Wills and estates");
            _grid.Rows.Add("Smithson Pty Ltd", "Lease review" + Environment.NewLine + "Call back on Monday");
            _grid.Rows.Add("Jones Family Trust", "Trust deed");
            // The find editor exists only while a client cell is being edited, so its Find handler
            // is attached from here.
            _grid.EditingControlShowing += OnEditingControlShowing;

            _findGrid.Dock = DockStyle.Bottom;
            _findGrid.Height = 110;
            _findGrid.AllowUserToAddRows = false;
            _findGrid.ReadOnly = true;
            _findGrid.Columns.Add("Found", "Clients found");
            _findGrid.Columns[0].Width = 300;

            HeaderToolStrip header = new HeaderToolStrip();
            header.Items.Add(new ToolStripButton("Day"));
            header.Items.Add(new ToolStripButton("Week") { Checked = true });
            header.Items.Add(new ToolStripButton("Month"));

            TabToolStrip tabs = new TabToolStrip();
            tabs.Items.Add(new ToolStripButton("Timesheet"));
            tabs.Items.Add(new ToolStripButton("Notes"));

            SheetViewToolStrip sheet = new SheetViewToolStrip();
            sheet.Items.Add(new ToolStripButton("Add entry"));
            sheet.Items.Add(new ToolStripButton("Remove entry"));

            // Docking is laid out in reverse of the order controls were added, so the grid added
            // first fills only the space the find grid and strips leave.
            Controls.Add(_grid);
            Controls.Add(_findGrid);
            Controls.Add(sheet);
            Controls.Add(tabs);
            Controls.Add(header);
        }

        private void OnEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            FindTextBox findBox = e.Control as FindTextBox;
            if (findBox != null)
            {
                // The grid reuses one editing control across edits, so removing before adding
                // keeps a single Find subscription. Editors of other types fail the cast and are
                // skipped.
                findBox.Find -= OnFind;
                findBox.Find += OnFind;
            }
        }

        private void OnFind(object sender, EventArgs e)
        {
            string text = ((FindTextBox)sender).Text;

            // Clearing first shows only the latest search. Contains is ordinal and case-sensitive:
            // "Smith" lists "Smith Legal" and "Smithson Pty Ltd", "smith" lists nothing, and empty
            // cells are skipped.
            _findGrid.Rows.Clear();
            foreach (DataGridViewRow row in _grid.Rows)
            {
                string client = (string)row.Cells["Client"].Value;
                if (client != null && client.Contains(text))
                {
                    _findGrid.Rows.Add(client);
                }
            }
        }

        /// <summary>
        /// Windows Forms needs the UI thread in a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new TimesheetForm());
        }
    }
}
