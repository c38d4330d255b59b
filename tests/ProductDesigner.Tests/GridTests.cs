/*
 * Drives the requirement grid through MainForm's menu, toolbar and command methods, and through
 * the grid's protected key and mouse handlers called by TestSupport.Call. A new document has 502
 * rows: row 0 is the title, row 1 holds the column headers, and requirements start at row 2 with
 * their text in column 4. The tests read back indent levels, parent flags, row heights and the
 * per-row attachment and link lists. This checks that indenting, collapsing, inserting, deleting,
 * sorting and saving keep them together.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Requirements.Controls.Spreadsheet;
using Requirements.Controls.Spreadsheet.Models;
using Requirements.Forms;
using Xunit;

namespace Requirements.Tests
{
	/// <summary>
	/// The requirement grid driven through MainForm's own methods.
	/// </summary>
	public class GridTests
	{
		MainForm main;
		SheetGrid grid;

		void Open()
		{
			main = TestSupport.NewMainForm();
			grid = (SheetGrid)TestSupport.Field(main, "grid");
		}

		void CloseMain()
		{
			TestSupport.SetField(main, "documentSaved", true);
			main.Close();
		}

		/// <summary>
		/// Writes the texts into column 4 from row 2 on, one row each.
		/// </summary>
		void Rows(params string[] texts)
		{
			for(int x=0; x<texts.Length; x++)
				grid[x + 2, 4].Value = texts[x];
		}

		/// <summary>
		/// Each call indents the selected row once more; the grid may refuse or limit an indent.
		/// </summary>
		void Indent(int row, int times)
		{
			grid.SelectCell(grid[row, 4]);
			for(int x=0; x<times; x++)
				main.IndentRequirement();
		}

		/// <summary>
		/// Calls the control's protected OnKeyDown directly, as if the key had been pressed.
		/// </summary>
		static void Key(Control control, Keys key)
		{
			TestSupport.Call(control, "OnKeyDown", new KeyEventArgs(key));
		}

		void Toolbar(string command)
		{
			// The toolbar handler picks the command from the button's tooltip text, so a bare
			// button with that text is enough.
			ToolBarButton button = new ToolBarButton();
			button.ToolTipText = command;
			TestSupport.Call(main, "OnRequirementsToolbarClick", null, new ToolBarButtonClickEventArgs(button));
		}

		bool Saved
		{
			get { return (bool)TestSupport.Field(main, "documentSaved"); }
		}

		[Fact]
		public void ShowsTitleHeaderAndStripedRows()
		{
			Open();
			Bitmap bitmap = new Bitmap(grid.Width, grid.Height);
			grid.DrawToBitmap(bitmap, new Rectangle(0, 0, grid.Width, grid.Height));
			// x lies 4 pixels past the widths of columns 1 to 3; samples taken at this x run down
			// the title row, the header row and then two requirement rows, which must show
			// different background colours.
			int x = grid.GetColWidth(1) + grid.GetColWidth(2) + grid.GetColWidth(3) + 4;
			int header = grid.GetRowHeight(0);
			int row2 = header + grid.GetRowHeight(1);
			Assert.Equal(Color.FromArgb(148,190,231).ToArgb(), bitmap.GetPixel(x, 3).ToArgb());
			Assert.Equal(SystemColors.Control.ToArgb(), bitmap.GetPixel(x, header + 3).ToArgb());
			Assert.Equal(Color.FromArgb(231,235,247).ToArgb(), bitmap.GetPixel(x + 20, row2 + 5).ToArgb());
			Assert.Equal(Color.FromArgb(239,243,255).ToArgb(), bitmap.GetPixel(x + 20, row2 + grid.GetRowHeight(2) + 5).ToArgb());
			CloseMain();
		}

		[Fact]
		public void EditorsCommitOnEnterAndCancelOnEscape()
		{
			Open();
			TextBoxBase editor = grid.Editor;
			grid.SelectCell(grid[3,7]);
			// F2 opens the text editor on the selected effort cell; Enter commits the text and
			// marks the document unsaved.
			Key(grid, Keys.F2);
			Assert.True(editor.Visible);
			editor.Text = "4";
			Key(editor, Keys.Enter);
			Assert.False(editor.Visible);
			Assert.Equal("4", grid[3,7].Value);
			Assert.False(Saved);

			TestSupport.SetField(main, "documentSaved", true);
			Key(grid, Keys.F2);
			editor.Text = "9";
			// Escape throws the typed text away and leaves the saved flag untouched.
			Key(editor, Keys.Escape);
			Assert.Equal("4", grid[3,7].Value);
			Assert.True(Saved);

			grid.SelectCell(grid[3,4]);
			// Typing a character on a summary cell opens the editor with that character; there
			// Enter alone does not commit, while Ctrl+Enter does.
			TestSupport.Call(grid, "OnKeyPress", new KeyPressEventArgs('a'));
			Assert.Equal("a", editor.Text);
			Key(editor, Keys.Enter);
			Assert.True(editor.Visible);
			Key(editor, Keys.Enter | Keys.Control);
			Assert.Equal("a", grid[3,4].Value);

			grid.SelectCell(grid[3,5]);
			// Enter on the priority column opens a drop-down whose first item is "(None)";
			// committing a selection hides it and writes the value.
			Key(grid, Keys.Enter);
			ComboBox combo = (ComboBox)TestSupport.Child(grid, "combo");
			Assert.True(combo.Visible);
			Assert.Equal("(None)", combo.Items[0]);
			combo.SelectedItem = "3";
			TestSupport.Call(combo, "OnSelectionChangeCommitted", EventArgs.Empty);
			Assert.False(combo.Visible);
			Assert.Equal("3", grid[3,5].Value);
			CloseMain();
		}

		[Fact]
		public void CutCopyAndPasteActOnTheOpenEditor()
		{
			Open();
			grid.SelectCell(grid[2,4]);
			Key(grid, Keys.F2);
			TextBoxBase editor = grid.Editor;
			editor.Text = "hello world";
			// Cut, copy and paste act on the open editor through the clipboard: cutting "hello "
			// leaves "world", pasting at 5 gives "worldhello ", then copying "world" and pasting
			// at the end gives "worldhello world".
			editor.Select(0, 6);
			TestSupport.Call(main, "OnCut", null, EventArgs.Empty);
			Assert.Equal("world", editor.Text);
			editor.Select(5, 0);
			TestSupport.Call(main, "OnPaste", null, EventArgs.Empty);
			Assert.Equal("worldhello ", editor.Text);
			editor.Select(0, 5);
			TestSupport.Call(main, "OnCopy", null, EventArgs.Empty);
			editor.Select(editor.TextLength, 0);
			TestSupport.Call(main, "OnPaste", null, EventArgs.Empty);
			Assert.Equal("worldhello world", editor.Text);
			CloseMain();
		}

		[Fact]
		public void InsertKeyMenuAndToolbarInsertRowsAboveTheSelection()
		{
			Open();
			Rows("first", "second");
			grid.SelectCell(grid[3,4]);
			Key(grid, Keys.Insert);
			// One Insert adds a row, taking the count from 502 to 503; a blank row takes row 3,
			// "second" moves to row 4 with its Row updated, and the selection stays on the new row
			// 3.
			Assert.Equal(503, grid.RowCount);
			Assert.Equal("", grid[3,4].Value);
			Assert.Equal("second", grid[4,4].Value);
			Assert.Equal(4, grid[4,4].Row);
			Assert.Same(grid[3,4], grid.CurrentCell);
			TestSupport.Call(main, "OnInsertRequirement", null, EventArgs.Empty);
			Toolbar("Insert");
			Assert.Equal(505, grid.RowCount);
			Assert.Equal("second", grid[6,4].Value);
			// Column 1 numbers the rows, and after three inserts above it row 6 holds 5.
			Assert.Equal(5, grid[6,1].Value);
			CloseMain();
		}

		[Fact]
		public void IndentMakesTheRowAboveAParentAndOutdentUndoesIt()
		{
			Open();
			Rows("top", "parent", "child", "grandchild");
			Indent(2, 1);
			// The first requirement row has no row above to become its parent, so the indent is
			// refused.
			Assert.Equal(0, ((GridCell)grid[2,4]).IndentLevel);
			Indent(4, 1);
			// Three indents on row 5 stop at level 2, one deeper than the row above.
			Indent(5, 3);
			GridCell parent = (GridCell)grid[3,4];
			GridCell child = (GridCell)grid[4,4];
			GridCell grandchild = (GridCell)grid[5,4];
			Assert.Equal(2, grandchild.IndentLevel);
			Assert.True(parent.IsParent);
			Assert.True(child.IsParent);
			Assert.True(child.TxtFont.Bold);
			Assert.False(grandchild.IsParent);

			// Indenting row 3 under row 2 carries its descendants one level deeper, to 1, 2 and 3,
			// and row 2 becomes a parent.
			Indent(3, 1);
			Assert.True(((GridCell)grid[2,4]).IsParent);
			Assert.Equal(1, parent.IndentLevel);
			Assert.Equal(2, child.IndentLevel);
			Assert.Equal(3, grandchild.IndentLevel);
			Assert.True(parent.IsParent);

			grid.SelectCell(grandchild);
			// Two outdents take the grandchild from level 3 to 1, so the child at level 2 has no
			// deeper row below it and loses its parent flag and bold font.
			main.OutdentRequirement();
			main.OutdentRequirement();
			Assert.False(child.IsParent);
			Assert.Null(child.TxtFont);
			// The image is 16 pixels plus 16 per indent level: at level 2 that is 16 + 16 * 2 =
			// 48.
			Assert.Equal(16 + 16 * 2, child.MkImage.Width);
			CloseMain();
		}

		[Fact]
		public void IndentRefusedOnTheFirstParentLeavesItsChildren()
		{
			Open();
			Rows("parent", "child", "child", "grandchild");
			Indent(3, 1);
			Indent(4, 1);
			Indent(5, 2);
			// Row 2 is the first requirement, so indenting it is refused and the rows below keep
			// their levels 1, 1 and 2.
			Indent(2, 1);
			for(int row=2; row<6; row++)
				Assert.Equal(row == 2 ? 0 : row == 5 ? 2 : 1, ((GridCell)grid[row,4]).IndentLevel);
			CloseMain();
		}

		[Fact]
		public void CollapseHidesDeeperRowsUpToTheFirstShallowerOne()
		{
			Open();
			Rows("P", "C", "G", "S", "N", "M");
			Indent(3, 1);
			// Levels become P 0, C 1, G 2, S 1, N 0, M 1.
			Indent(4, 2);
			Indent(5, 1);
			Indent(7, 1);
			// Collapsing hides the rows below a parent down to the next row at its level or
			// shallower: rows 3 to 5 under P and row 7 under N, while N stays visible.
			main.CollapseAll();
			Assert.Equal(0, grid.GetRowHeight(3));
			Assert.Equal(0, grid.GetRowHeight(4));
			Assert.Equal(0, grid.GetRowHeight(5));
			Assert.True(grid.GetRowHeight(6) > 0);
			Assert.Equal(0, grid.GetRowHeight(7));
			Assert.False(((GridCell)grid[2,4]).IsExpanded);

			grid.SelectCell(grid[2,4]);
			// Down from row 2 skips the hidden rows and lands on row 6.
			Key(grid, Keys.Down);
			Assert.Equal(6, grid.CurrentCell.Row);

			grid.SelectCell(grid[2,4]);
			// Expand opens only the selected row: its direct children in rows 3 and 5 show, while
			// G stays hidden under the still-collapsed C, and M stays hidden under N.
			Toolbar("Expand");
			Assert.True(grid.GetRowHeight(3) > 0);
			Assert.Equal(0, grid.GetRowHeight(4));
			Assert.True(grid.GetRowHeight(5) > 0);
			Assert.Equal(0, grid.GetRowHeight(7));

			main.ExpandAll();
			for(int row=3; row<8; row++)
				Assert.True(grid.GetRowHeight(row) > 0);
			CloseMain();
		}

		[Fact]
		public void DeletingAParentFromTheToolbarRemovesItsChildren()
		{
			Open();
			Rows("P", "C1", "C2", "N");
			Indent(3, 1);
			Indent(4, 1);
			// The selection is on column 7 of the parent row; the delete acts on the whole row.
			grid.SelectCell(grid[2,7]);
			TestSupport.WhenShown(typeof(Form), "Confirmation", new TestSupport.FormAction(PressYes));
			// Deleting a parent asks for confirmation, answered Yes, and removes P with both
			// children: 502 - 3 = 499 rows, with N moving up to row 2 and selected.
			Toolbar("Delete");
			Assert.Equal(499, grid.RowCount);
			Assert.Equal("N", grid[2,4].Value);
			Assert.Equal(2, grid[2,4].Row);
			Assert.Same(grid[2,4], grid.CurrentCell);
			CloseMain();
		}

		[Fact]
		public void DeletedRowsTakeTheirAttachmentsAndLinksWithThem()
		{
			Open();
			Rows("A", "B", "C", "D", "E");
			for(int row=2; row<7; row++)
			{
				// Each row gets one-item attachment contents, attachment names and link lists
				// tagged with its own text, so that shifts can be traced.
				main.SetRowAttachmentContents(row, new ArrayList(new string[] { "contents " + grid[row,4].Value }));
				main.SetRowAttachments(row, new ArrayList(new string[] { "file " + grid[row,4].Value }));
				main.SetRowLinks(row, new ArrayList(new string[] { "link " + grid[row,4].Value }));
			}
			grid.SelectCell(grid[3,4]);
			// Deleting row B moves C's lists up with C to row 3, and row 2 keeps A's.
			TestSupport.Call(main, "OnDeleteRequirement", null, EventArgs.Empty);
			Assert.Equal("contents A", main.GetRowAttachmentContents(2)[0]);
			Assert.Equal("file C", main.GetRowAttachments(3)[0]);
			Assert.Equal("link C", main.GetRowLinks(3)[0]);

			// Row 4 (D) is indented under row 3 (C), so deleting row 3 removes both, and E moves
			// up to row 3 with its lists.
			Indent(4, 1);
			grid.SelectCell(grid[3,4]);
			TestSupport.WhenShown(typeof(Form), "Confirmation", new TestSupport.FormAction(PressYes));
			Toolbar("Delete");
			Assert.Equal("E", grid[3,4].Value);
			Assert.Equal("contents E", main.GetRowAttachmentContents(3)[0]);
			Assert.Equal("file E", main.GetRowAttachments(3)[0]);
			Assert.Equal("link E", main.GetRowLinks(3)[0]);
			CloseMain();
		}

		static void PressYes(Form box)
		{
			TestSupport.Press(box, "Yes");
		}

		[Fact]
		public void HeaderClickSortsNumbersAsNumbersWithEmptiesLastAndClearSortReturns()
		{
			Open();
			Rows("a", "b", "c", "d", "e");
			grid[2,7].Value = "10";
			grid[3,7].Value = "9";
			grid[5,7].Value = "2.5";
			// x is 5 pixels into column 7 on screen, from the widths of columns 0 to 6 less the
			// horizontal scroll offset; y is 5 pixels into the header row.
			int x = 5 - grid.CustomScrollPosition.X;
			for(int col=0; col<7; col++)
				x += grid.GetColWidth(col);
			// Clicking a header shows a separate sorted grid in place of the main one.
			TestSupport.Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, grid.GetRowHeight(0) + 5, 0));

			SheetGrid sorted = (SheetGrid)TestSupport.Field(main, "gridSorted");
			Assert.True(sorted.Visible);
			Assert.False(grid.Visible);
			Assert.Equal(7, grid.CurrentCell.Col);
			// The sorted grid has 7 rows: the title, the header and the five requirements.
			Assert.Equal(7, sorted.RowCount);
			string order = "";
			for(int row=2; row<7; row++)
				order += sorted[row,4].Value;
			// Efforts compare as numbers, 2.5 < 9 < 10, giving d, b, a; the rows with no effort, c
			// and e, come last in their old order.
			Assert.Equal("dbace", order);
			Assert.Contains("EFFORT", sorted[0,1].Value.ToString());

			TestSupport.Call(main, "OnClearSort", null, EventArgs.Empty);
			Assert.True(grid.Visible);
			Assert.False(sorted.Visible);
			CloseMain();
		}

		[Fact]
		public void SortingLeavesEachRowsLinksOnItsRow()
		{
			Open();
			Rows("a", "b");
			ArrayList links = new ArrayList(new string[] { "http://localhost/b" });
			main.SetRowLinks(3, links);
			grid.SelectCell(grid[1,5]);
			// The sort is started from the header cell of column 5, passed as the sender.
			TestSupport.Call(main, "OnSortColumn", grid[1,5], EventArgs.Empty);
			Assert.True(((SheetGrid)TestSupport.Field(main, "gridSorted")).Visible);
			TestSupport.Call(main, "OnClearSort", null, EventArgs.Empty);
			// After the sort is cleared, row 3 holds the very same link list it had before.
			Assert.Same(links, main.GetRowLinks(3));
			CloseMain();
		}

		[Fact]
		public void SaveAndOpenKeepTextIndentationAndParents()
		{
			Open();
			Rows("Parent", "Child", "Other");
			Indent(3, 1);
			string file = Path.GetTempFileName();
			main.SaveDocument(file);
			Assert.True(Saved);
			// Overwrites row 2 so that the open has something to restore.
			Rows("changed");

			main.OpenDocument(file);
			File.Delete(file);
			Assert.Equal("Parent", grid[2,4].Value);
			Assert.Equal("Other", grid[4,4].Value);
			Assert.True(((GridCell)grid[2,4]).IsParent);
			Assert.Equal(1, ((GridCell)grid[3,4]).IndentLevel);
			// The reopened document comes back collapsed: the child row has zero height until
			// ExpandAll.
			Assert.Equal(0, grid.GetRowHeight(3));
			Assert.False(grid.IsLoading);
			// Opening leaves the loading state off and the document marked saved.
			Assert.True(Saved);
			main.ExpandAll();
			Assert.Equal("Child", grid[3,4].Value);
			Assert.True(grid.GetRowHeight(3) > 0);
			CloseMain();
		}

		/// <summary>
		/// Sends a mouse down and a mouse up with a click count of 2 at the given point.
		/// </summary>
		void DoubleClick(int x, int y)
		{
			TestSupport.Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 2, x, y, 0));
			TestSupport.Call(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 2, x, y, 0));
		}

		[Fact]
		public void DoubleClickTogglesTheFlagAndMarksTheDocumentUnsaved()
		{
			Open();
			// The point is 5 pixels into column 2 of row 2.
			int x = grid.GetColWidth(0) + grid.GetColWidth(1) + 5;
			int y = grid.GetRowHeight(0) + grid.GetRowHeight(1) + 5;
			// The first double-click puts an image in column 2 and marks the document unsaved; the
			// second removes the image.
			DoubleClick(x, y);
			Assert.NotNull(grid[2,2].MkImage);
			Assert.False(Saved);
			DoubleClick(x, y);
			Assert.Null(grid[2,2].MkImage);
			CloseMain();
		}
	}
}
