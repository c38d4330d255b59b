/*
 * Finds and optionally replaces text in a SheetGrid's cells. The caller sets replaceMode before
 * showing; OnLoad then retitles the form or hides the replace controls. Holds decides whether one
 * cell matches, and FindNext, OnReplace and OnReplaceAll all test cells through it.
 */
using System;
using System.Windows.Forms;
using Requirements.Controls.Spreadsheet;

namespace Requirements.Forms
{
	public class FindReplaceForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelFind;
		private System.Windows.Forms.TextBox txtFind;
		private System.Windows.Forms.Label labelReplace;
		private System.Windows.Forms.TextBox txtReplace;
		private System.Windows.Forms.Button btnFindNext;
		private System.Windows.Forms.Button btnReplace;
		private System.Windows.Forms.Button btnReplaceAll;
		private System.Windows.Forms.Button btnClose;

		public bool replaceMode = false;
		private SheetGrid grid;

		public FindReplaceForm(ref SheetGrid grid)
		{
			InitializeComponent();
			this.grid = grid;
		}

		private void InitializeComponent()
		{
			this.labelFind = new System.Windows.Forms.Label();
			this.txtFind = new System.Windows.Forms.TextBox();
			this.labelReplace = new System.Windows.Forms.Label();
			this.txtReplace = new System.Windows.Forms.TextBox();
			this.btnFindNext = new System.Windows.Forms.Button();
			this.btnReplace = new System.Windows.Forms.Button();
			this.btnReplaceAll = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelFind
			// 
			this.labelFind.Location = new System.Drawing.Point(8, 12);
			this.labelFind.Name = "labelFind";
			this.labelFind.Size = new System.Drawing.Size(80, 16);
			this.labelFind.TabIndex = 0;
			this.labelFind.Text = "Find what:";
			// 
			// txtFind
			// 
			this.txtFind.Location = new System.Drawing.Point(96, 10);
			this.txtFind.Name = "txtFind";
			this.txtFind.Size = new System.Drawing.Size(200, 20);
			this.txtFind.TabIndex = 1;
			this.txtFind.Text = "";
			// 
			// labelReplace
			// 
			this.labelReplace.Location = new System.Drawing.Point(8, 40);
			this.labelReplace.Name = "labelReplace";
			this.labelReplace.Size = new System.Drawing.Size(80, 16);
			this.labelReplace.TabIndex = 2;
			this.labelReplace.Text = "Replace with:";
			// 
			// txtReplace
			// 
			this.txtReplace.Location = new System.Drawing.Point(96, 38);
			this.txtReplace.Name = "txtReplace";
			this.txtReplace.Size = new System.Drawing.Size(200, 20);
			this.txtReplace.TabIndex = 3;
			this.txtReplace.Text = "";
			// 
			// btnFindNext
			// 
			this.btnFindNext.Location = new System.Drawing.Point(304, 8);
			this.btnFindNext.Name = "btnFindNext";
			this.btnFindNext.Size = new System.Drawing.Size(88, 23);
			this.btnFindNext.TabIndex = 4;
			this.btnFindNext.Text = "&Find Next";
			this.btnFindNext.Click += new System.EventHandler(this.OnFindNext);
			// 
			// btnReplace
			// 
			this.btnReplace.Location = new System.Drawing.Point(304, 36);
			this.btnReplace.Name = "btnReplace";
			this.btnReplace.Size = new System.Drawing.Size(88, 23);
			this.btnReplace.TabIndex = 5;
			this.btnReplace.Text = "&Replace";
			this.btnReplace.Click += new System.EventHandler(this.OnReplace);
			// 
			// btnReplaceAll
			// 
			this.btnReplaceAll.Location = new System.Drawing.Point(304, 64);
			this.btnReplaceAll.Name = "btnReplaceAll";
			this.btnReplaceAll.Size = new System.Drawing.Size(88, 23);
			this.btnReplaceAll.TabIndex = 6;
			this.btnReplaceAll.Text = "Replace &All";
			this.btnReplaceAll.Click += new System.EventHandler(this.OnReplaceAll);
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(304, 92);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(88, 23);
			this.btnClose.TabIndex = 7;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.OnClose);
			// 
			// FindReplaceForm
			// 
			this.AcceptButton = this.btnFindNext;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(400, 124);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnReplaceAll);
			this.Controls.Add(this.btnReplace);
			this.Controls.Add(this.btnFindNext);
			this.Controls.Add(this.txtReplace);
			this.Controls.Add(this.labelReplace);
			this.Controls.Add(this.txtFind);
			this.Controls.Add(this.labelFind);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FindReplaceForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Find";
			this.Load += new System.EventHandler(this.OnLoad);
			this.ResumeLayout(false);
		}

		private void OnLoad(object sender, System.EventArgs e)
		{
			if(replaceMode)
			{
				this.Text = "Replace";
				return;
			}
			labelReplace.Visible	= false;
			txtReplace.Visible		= false;
			btnReplace.Visible		= false;
			btnReplaceAll.Visible	= false;
			// Shrinks the form by the gap between Replace and Close, then moves Close up into
			// Replace's place, leaving no empty band.
			this.Height				-= btnClose.Top - btnReplace.Top;
			btnClose.Top			= btnReplace.Top;
		}

		private bool Holds(int row, int col)
		{
			// Matches only from the third column on, with non-empty search text, in a row and
			// column not hidden at zero size; the test is case-sensitive.
			return col >= 2 && txtFind.Text.Length > 0 && grid.GetColWidth(col) > 0 && grid.GetRowHeight(row) > 0
				&& grid[row,col].Value.ToString().IndexOf(txtFind.Text) >= 0;
		}

		private void FindNext()
		{
			int cols = grid.ColCount;
			// Cells below the first two rows are numbered row by row. With 5 columns, row 4,
			// column 3 is (4-2)*5+3 = 13.
			int count = (grid.RowCount - 2) * cols;
			int start = 0;
			if(grid.CurrentCell != null && grid.CurrentCell.Row >= 2)
				start = (grid.CurrentCell.Row - 2) * cols + grid.CurrentCell.Col;

			for(int x=1; x<=count; x++)
			{
				// Starts one past the current cell and wraps, so the current cell is checked last.
				// With count 20 and start 13, x=7 gives 0.
				int cell = (start + x) % count;
				if(Holds(cell / cols + 2, cell % cols))
				{
					grid.SelectCell(grid[cell / cols + 2, cell % cols]);
					return;
				}
			}
			MessageBox.Show(this, "\"" + txtFind.Text + "\" was not found.", "Product Designer");
		}

		private void OnFindNext(object sender, System.EventArgs e)
		{
			FindNext();
		}

		private void OnReplace(object sender, System.EventArgs e)
		{
			// Rewrites every occurrence in a matching current cell, then moves to the next match
			// either way.
			if(grid.CurrentCell != null && Holds(grid.CurrentCell.Row, grid.CurrentCell.Col))
				grid.SetCellValue(grid.CurrentCell, grid.CurrentCell.Value.ToString().Replace(txtFind.Text, txtReplace.Text));
			FindNext();
		}

		private void OnReplaceAll(object sender, System.EventArgs e)
		{
			int replaced = 0;
			// Reports cells changed, not occurrences.
			for(int row=2; row<grid.RowCount; row++)
			{
				for(int col=2; col<grid.ColCount; col++)
				{
					if(Holds(row, col))
					{
						grid.SetCellValue(grid[row,col], grid[row,col].Value.ToString().Replace(txtFind.Text, txtReplace.Text));
						replaced++;
					}
				}
			}
			MessageBox.Show(this, replaced + " cell(s) replaced.", "Product Designer");
		}

		private void OnClose(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
