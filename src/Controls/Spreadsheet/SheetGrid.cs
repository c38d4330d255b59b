/*
 * A custom-painted spreadsheet control holding rows of SpreadsheetCell objects, frozen leading
 * rows and columns, two scroll bars, and one hidden TextBox and one hidden ComboBox reused as
 * in-place editors. Cells are created on demand by the indexer and linked back to the grid by
 * Place. Each change calls Repaint, which batches invalidations until OnPaint runs. Measure
 * rebuilds the cumulative column and row edges before hit testing, scrolling or painting. Mouse
 * and key handlers select cells and open editors with BeginEdit, and EndEdit closes an editor and
 * writes the result through SetCellValue; most structural changes commit an open edit first.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Requirements.Controls.Spreadsheet.Models;

namespace Requirements.Controls.Spreadsheet
{
	public class SheetGrid : System.Windows.Forms.Control
	{
		private System.Windows.Forms.VScrollBar vScroll;
		private System.Windows.Forms.HScrollBar hScroll;
		private System.Windows.Forms.TextBox editor;
		private System.Windows.Forms.ComboBox combo;
		private System.Windows.Forms.ContextMenu noMenu;

		/// <summary>
		/// Each entry is a SheetRow, and its index is the row number stored in its cells; Renumber
		/// keeps the two in step.
		/// </summary>
		private ArrayList		rows				= new ArrayList();
		/// <summary>
		/// One width per column, so its length equals colCount.
		/// </summary>
		private int[]			colWidths			= new int[0];
		private int				colCount			= 0;
		/// <summary>
		/// Rows and columns with a lower index stay fixed at the top and left while the rest
		/// scroll.
		/// </summary>
		private int				freezeRow			= 0;
		private int				freezeCol			= 0;
		private int				minColWidth			= 10;
		private int				minRowHeight		= 10;
		private bool			allowColumnResize	= false;
		private bool			allowMultiSelect	= false;
		private bool			showGridLines		= true;
		private bool			redraw				= true;
		private bool			doubleBuffer		= false;
		/// <summary>
		/// While set, SetCellValue does not raise ChangesMade.
		/// </summary>
		private bool			isLoading			= false;
		private Size			customScrollArea	= Size.Empty;
		private Point			startRange			= Point.Empty;
		private string			fixedRowColText		= "";
		private Cursor			cellCursor			= Cursors.Default;
		private AlignmentFlags	cellAlignment		= AlignmentFlags.All;
		/// <summary>
		/// currentCell gets the highlight outline. editCell is non-null only while an editor is
		/// shown. doubledCell holds a double-clicked cell from press until release.
		/// </summary>
		private SpreadsheetCell	currentCell			= null;
		private SpreadsheetCell	editCell			= null;
		private SpreadsheetCell	doubledCell			= null;
		/// <summary>
		/// True between an Invalidate issued by Repaint and the next OnPaint.
		/// </summary>
		private bool			paintPending		= false;
		/// <summary>
		/// Index of the column whose border is being dragged, or -1 when no drag is in progress.
		/// </summary>
		private int				resizeCol			= -1;
		/// <summary>
		/// Cumulative edges built by Measure: colX[c] is the left of column c and colX[colCount] is
		/// the total width, so widths 64 and 30 give 0, 64, 94. rowY follows the same pattern for
		/// rows.
		/// </summary>
		private int[]			colX				= new int[1];
		private int[]			rowY				= new int[1];
		/// <summary>
		/// Pixel size of the frozen columns and rows, which is also where the scrolling panes begin
		/// on screen.
		/// </summary>
		private int				frozenWidth			= 0;
		private int				frozenHeight		= 0;

		public event KeyEventHandler GridControlKeyPressEvent;

		/// <summary>
		/// A Hidden row measures zero height. Its cells may be null until the indexer creates them.
		/// </summary>
		private class SheetRow
		{
			public SpreadsheetCell[]	Cells;
			public bool					Hidden;

			public SheetRow(int cols)
			{
				Cells = new SpreadsheetCell[cols];
			}
		}

		/// <summary>
		/// The control draws everything itself and can take focus, so the key handlers below
		/// receive input.
		/// </summary>
		public SheetGrid()
		{
			InitializeComponent();
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			TabStop = true;
		}

		/// <summary>
		/// Builds the child controls. Both scroll bars are docked and repaint through OnScrolled.
		/// The hidden editor and combo end editing on their key handler or on focus loss, and the
		/// combo also ends editing when a selection is committed.
		/// </summary>
		private void InitializeComponent()
		{
			this.vScroll = new System.Windows.Forms.VScrollBar();
			this.hScroll = new System.Windows.Forms.HScrollBar();
			this.editor = new System.Windows.Forms.TextBox();
			this.combo = new System.Windows.Forms.ComboBox();
			this.noMenu = new System.Windows.Forms.ContextMenu();
			this.SuspendLayout();
			// 
			// vScroll
			// 
			this.vScroll.Dock = System.Windows.Forms.DockStyle.Right;
			this.vScroll.Name = "vScroll";
			this.vScroll.TabStop = false;
			this.vScroll.ValueChanged += new System.EventHandler(this.OnScrolled);
			// 
			// hScroll
			// 
			this.hScroll.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.hScroll.Name = "hScroll";
			this.hScroll.TabStop = false;
			this.hScroll.ValueChanged += new System.EventHandler(this.OnScrolled);
			// 
			// editor
			// 
			this.editor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.editor.Name = "editor";
			this.editor.Visible = false;
			this.editor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnEditorKeyDown);
			this.editor.LostFocus += new System.EventHandler(this.OnEditorLostFocus);
			// 
			// combo
			// 
			this.combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.combo.Name = "combo";
			this.combo.Visible = false;
			this.combo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnEditorKeyDown);
			this.combo.LostFocus += new System.EventHandler(this.OnEditorLostFocus);
			this.combo.SelectionChangeCommitted += new System.EventHandler(this.OnEditorLostFocus);
			// 
			// SheetGrid
			// 
			this.Controls.Add(this.editor);
			this.Controls.Add(this.combo);
			this.Controls.Add(this.hScroll);
			this.Controls.Add(this.vScroll);
			this.Name = "SheetGrid";
			this.ResumeLayout(false);
		}

		#region Properties
		/// <summary>
		/// Reading an empty slot creates, places and returns a plain SpreadsheetCell, so a read
		/// never returns null but can add cells. Indices outside the grid throw.
		/// </summary>
		public SpreadsheetCell this[int row, int col]
		{
			get
			{
				if(Row(row).Cells[col] == null)
					Place(new SpreadsheetCell(), row, col);
				return Row(row).Cells[col];
			}
			set
			{
				// When the replaced cell is the selected one, the selection moves to the new cell
				// so the highlight follows it.
				if(Row(row).Cells[col] == currentCell && currentCell != null)
					currentCell = value;
				Place(value, row, col);
				Repaint();
			}
		}

		/// <summary>
		/// Growing appends empty rows sized to the current column count. Shrinking removes the tail
		/// through RemoveRow, which also clears a selection inside the removed rows.
		/// </summary>
		public int RowCount
		{
			get { return rows.Count; }
			set
			{
				EndEdit(true);
				while(rows.Count < value)
					rows.Add(new SheetRow(colCount));
				if(rows.Count > value)
					RemoveRow(value, rows.Count - value);
				Repaint();
			}
		}

		/// <summary>
		/// Each row's cell array is reallocated and keeps the first min(old, new) cells, and new
		/// columns get width 64. Going from 3 to 5 columns keeps the widths of columns 0 to 2 and
		/// adds two columns of 64.
		/// </summary>
		public int ColCount
		{
			get { return colCount; }
			set
			{
				EndEdit(true);
				foreach(SheetRow row in rows)
				{
					SpreadsheetCell[] cells = new SpreadsheetCell[value];
					Array.Copy(row.Cells, cells, Math.Min(value, colCount));
					row.Cells = cells;
				}
				int[] widths = new int[value];
				for(int col=0; col<value; col++)
					widths[col] = col < colCount ? colWidths[col] : 64;
				colWidths	= widths;
				colCount	= value;
				Repaint();
			}
		}

		public int FreezeRow
		{
			get { return freezeRow; }
			set { freezeRow = value; Repaint(); }
		}

		public int FreezeCol
		{
			get { return freezeCol; }
			set { freezeCol = value; Repaint(); }
		}

		/// <summary>
		/// The lower bound applied while a column border is dragged.
		/// </summary>
		public int MinColWidth
		{
			get { return minColWidth; }
			set { minColWidth = value; }
		}

		/// <summary>
		/// The floor used by GetRowHeight.
		/// </summary>
		public int MinRowHeight
		{
			get { return minRowHeight; }
			set { minRowHeight = value; Repaint(); }
		}

		public bool AllowColumnResize
		{
			get { return allowColumnResize; }
			set { allowColumnResize = value; }
		}

		public bool AllowMultiSelect
		{
			get { return allowMultiSelect; }
			set { allowMultiSelect = value; }
		}

		public bool ShowGridLines
		{
			get { return showGridLines; }
			set { showGridLines = value; Repaint(); }
		}

		/// <summary>
		/// While false, OnPaint returns without drawing.
		/// </summary>
		public bool Redraw
		{
			get { return redraw; }
			set { redraw = value; Repaint(); }
		}

		public bool DoubleBuffer
		{
			get { return doubleBuffer; }
			set
			{
				doubleBuffer = value;
				SetStyle(ControlStyles.DoubleBuffer, value);
			}
		}

		public bool IsLoading
		{
			get { return isLoading; }
			set { isLoading = value; }
		}

		public Size CustomScrollArea
		{
			get { return customScrollArea; }
			set { customScrollArea = value; }
		}

		/// <summary>
		/// Horizontal and vertical scroll offsets in pixels. Values that are set are clamped by
		/// SetScroll.
		/// </summary>
		public Point CustomScrollPosition
		{
			get { return new Point(hScroll.Value, vScroll.Value); }
			set
			{
				SetScroll(hScroll, value.X);
				SetScroll(vScroll, value.Y);
			}
		}

		public Point StartRange
		{
			get { return startRange; }
			set { startRange = value; }
		}

		public string FixedRowColText
		{
			get { return fixedRowColText; }
			set { fixedRowColText = value; }
		}

		/// <summary>
		/// Shown over cells; OnMouseMove switches to a split cursor over a draggable border and
		/// back to this one elsewhere.
		/// </summary>
		public Cursor CellCursor
		{
			get { return cellCursor; }
			set { cellCursor = value; Cursor = value; }
		}

		public AlignmentFlags CellAlignment
		{
			get { return cellAlignment; }
			set { cellAlignment = value; }
		}

		public SpreadsheetCell CurrentCell
		{
			get { return currentCell; }
		}

		public TextBoxBase Editor
		{
			get { return editor; }
		}
		#endregion

		#region Matrix
		/// <summary>
		/// Drops any open edit without saving it, then the selection and all rows. ColCount is set
		/// before RowCount so the new rows are created with the new width, and the view then
		/// scrolls to the origin.
		/// </summary>
		public void InitializeMatrix(int rowCount, int colCount)
		{
			EndEdit(false);
			currentCell	= null;
			rows		= new ArrayList();
			ColCount	= colCount;
			RowCount	= rowCount;
			CustomScrollPosition = Point.Empty;
		}

		/// <summary>
		/// The new empty row takes the given index, and Renumber shifts the row numbers stored in
		/// every later cell.
		/// </summary>
		public void AddRow(int row)
		{
			EndEdit(true);
			rows.Insert(row, new SheetRow(colCount));
			Renumber(row);
			Repaint();
		}

		public void RemoveRow(int row)
		{
			RemoveRow(row, 1);
		}

		/// <summary>
		/// The selection is cleared only when it lies inside the removed range, and cells in later
		/// rows are renumbered.
		/// </summary>
		public void RemoveRow(int row, int count)
		{
			EndEdit(true);
			if(currentCell != null && currentCell.row >= row && currentCell.row < row + count)
				currentCell = null;
			rows.RemoveRange(row, count);
			Renumber(row);
			Repaint();
		}

		/// <summary>
		/// Sorts only the block of columns left to right within rows top to bottom, keyed on the
		/// absolute column col; cells outside the block stay in place. Row indices are sorted
		/// rather than cells, so RowComparer reads values through the indexer, which creates
		/// missing cells in col. All block slices are copied out before any is written back, so no
		/// slice is overwritten before it is read. With rows 2 to 4 sorted as 4, 2, 3, row 4's
		/// slice goes into row 2.
		/// </summary>
		public void SortRangeRows(int top, int left, int bottom, int right, int col, bool ascending, IComparer comparer)
		{
			EndEdit(true);
			int count = bottom - top + 1;
			int width = right - left + 1;
			object[] order = new object[count];
			for(int i=0; i<count; i++)
				order[i] = top + i;
			Array.Sort(order, new RowComparer(this, col, ascending, comparer));

			SpreadsheetCell[][] moved = new SpreadsheetCell[count][];
			for(int i=0; i<count; i++)
			{
				moved[i] = new SpreadsheetCell[width];
				Array.Copy(Row((int)order[i]).Cells, left, moved[i], 0, width);
			}
			for(int i=0; i<count; i++)
				Array.Copy(moved[i], 0, Row(top + i).Cells, left, width);
			// Moved cells keep their column, but their row field must be refreshed.
			Renumber(top);
			Repaint();
		}

		/// <summary>
		/// Values are compared by ToString, so a value with the same text is ignored; for example,
		/// 5 replacing "5" changes nothing. Otherwise the Value setter repaints, and ChangesMade is
		/// raised only for cells with TrackChanges set while not loading. Both values must be
		/// non-null.
		/// </summary>
		public void SetCellValue(SpreadsheetCell cell, object value)
		{
			if(value.ToString() == cell.Value.ToString())
				return;
			cell.Value = value;
			if(cell.TrackChanges && !isLoading)
				cell.RaiseChangesMade();
		}

		/// <summary>
		/// A width of 0 hides the column from painting, from arrow-key moves and from border
		/// dragging.
		/// </summary>
		public void SetColWidth(int col, int width)
		{
			colWidths[col] = width;
			Repaint();
		}

		public int GetColWidth(int col)
		{
			return colWidths[col];
		}

		/// <summary>
		/// A hidden row measures 0. Otherwise the height is the font height plus 6 plus the largest
		/// AdditionalHeight in the row, but never less than MinRowHeight; font height 13 with
		/// extras 0 and 20 and a minimum of 10 gives max(10, 39) = 39.
		/// </summary>
		public int GetRowHeight(int row)
		{
			SheetRow sheetRow = Row(row);
			if(sheetRow.Hidden)
				return 0;
			int extra = 0;
			foreach(SpreadsheetCell cell in sheetRow.Cells)
			{
				if(cell != null && cell.AdditionalHeight > extra)
					extra = cell.AdditionalHeight;
			}
			return Math.Max(minRowHeight, Font.Height + 6 + extra);
		}

		/// <summary>
		/// Measure must run first because Reveal uses fresh edges. Only the axes that scroll are
		/// adjusted, since frozen rows and columns are always visible.
		/// </summary>
		public void SelectCell(SpreadsheetCell cell)
		{
			EndEdit(true);
			currentCell = cell;
			Measure();
			if(cell.row >= freezeRow)
				Reveal(vScroll, rowY[cell.row], rowY[cell.row + 1], frozenHeight, ViewHeight);
			if(cell.col >= freezeCol)
				Reveal(hScroll, colX[cell.col], colX[cell.col + 1], frozenWidth, ViewWidth);
			Repaint();
		}

		/// <summary>
		/// The cell can be any cell in the row, because the row's first GridCell decides.
		/// </summary>
		public void Expand(SpreadsheetCell cell)
		{
			ShowChildren(cell, true);
		}

		public void Collapse(SpreadsheetCell cell)
		{
			ShowChildren(cell, false);
		}

		/// <summary>
		/// OnPaint clears paintPending, so any number of changes between two paints cost one
		/// Invalidate.
		/// </summary>
		internal void Repaint()
		{
			if(!paintPending)
			{
				paintPending = true;
				Invalidate();
			}
		}

		private SheetRow Row(int row)
		{
			return (SheetRow)rows[row];
		}

		/// <summary>
		/// Records the grid and position that the cell uses to repaint and that GridCell uses to
		/// look at its neighbours.
		/// </summary>
		private void Place(SpreadsheetCell cell, int row, int col)
		{
			Row(row).Cells[col] = cell;
			cell.grid	= this;
			cell.row	= row;
			cell.col	= col;
		}

		/// <summary>
		/// Every row from fromRow to the end is refreshed, because an insert or removal shifts all
		/// later rows.
		/// </summary>
		private void Renumber(int fromRow)
		{
			for(int row=fromRow; row<rows.Count; row++)
			{
				foreach(SpreadsheetCell cell in Row(row).Cells)
				{
					if(cell != null)
						cell.row = row;
				}
			}
		}

		/// <summary>
		/// Returns the first GridCell in the row, scanning from column 0, or null; it only reads
		/// existing cells and creates none.
		/// </summary>
		private GridCell Outline(int row)
		{
			foreach(SpreadsheetCell cell in Row(row).Cells)
			{
				if(cell is GridCell)
					return (GridCell)cell;
			}
			return null;
		}

		/// <summary>
		/// Returns -1 past the last row or for a row without a GridCell, which ends the child scans
		/// in ShowChildren.
		/// </summary>
		private int Level(int row)
		{
			GridCell cell = row < rows.Count ? Outline(row) : null;
			return cell == null ? -1 : cell.IndentLevel;
		}

		/// <summary>
		/// Walks the rows after the parent while their outline level is deeper, hiding them on
		/// collapse and showing them on expand. On expand, a child parent that is itself collapsed
		/// keeps its descendants hidden, so the inner loop skips them. With levels 0, 1, 2, 1 and
		/// row 1 collapsed, expanding row 0 shows rows 1 and 3 and skips row 2.
		/// </summary>
		private void ShowChildren(SpreadsheetCell cell, bool expand)
		{
			GridCell parent = Outline(cell.row);
			if(parent == null || !parent.IsParent)
				return;
			EndEdit(true);
			parent.IsExpanded	= expand;
			// Setting IsExpanded does not refresh the tree image, so the image is replaced here to
			// match.
			parent.MkImage		= GridCell.TreeImage(expand ? "expanded" : "collapsed", parent.IndentLevel);
			int row = parent.row + 1;
			while(Level(row) > parent.IndentLevel)
			{
				GridCell child = Outline(row);
				Row(row++).Hidden = !expand;
				if(expand && child.IsParent && !child.IsExpanded)
				{
					while(Level(row) > child.IndentLevel)
						row++;
				}
			}
			Repaint();
		}

		/// <summary>
		/// Orders row indices by the values in column col. Without a custom comparer, empty texts
		/// sort after non-empty ones in either direction; with one, the comparer decides and the
		/// direction flips its result. Ties fall back to the original row order, so equal rows keep
		/// their order even though Array.Sort is not stable.
		/// </summary>
		private class RowComparer : IComparer
		{
			SheetGrid	grid;
			int			col;
			bool		ascending;
			IComparer	comparer;

			public RowComparer(SheetGrid grid, int col, bool ascending, IComparer comparer)
			{
				this.grid		= grid;
				this.col		= col;
				this.ascending	= ascending;
				this.comparer	= comparer;
			}

			public int Compare(object x, object y)
			{
				int a = (int)x;
				int b = (int)y;
				object valueA = grid[a, col].Value;
				object valueB = grid[b, col].Value;
				string textA = valueA.ToString();
				string textB = valueB.ToString();
				int result;
				if(comparer == null && (textA.Length == 0 || textB.Length == 0))
					result = textB.Length - textA.Length;
				else
				{
					result = comparer != null ? comparer.Compare(valueA, valueB) : CompareText(textA, textB);
					if(!ascending)
						result = -result;
				}
				return result != 0 ? result : a - b;
			}

			/// <summary>
			/// Texts that parse as numbers in the current culture compare by value and come before
			/// other text; two non-numeric texts use String.Compare. So "9" sorts before "10", and
			/// "10" before "abc".
			/// </summary>
			private static int CompareText(string a, string b)
			{
				double numberA;
				double numberB;
				bool isNumberA = Double.TryParse(a, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out numberA);
				bool isNumberB = Double.TryParse(b, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out numberB);
				if(isNumberA && isNumberB)
					return numberA.CompareTo(numberB);
				if(isNumberA != isNumberB)
					return isNumberA ? -1 : 1;
				return String.Compare(a, b);
			}
		}
		#endregion

		#region Layout
		/// <summary>
		/// The scroll bars always take their space, whether they are enabled or not.
		/// </summary>
		private int ViewWidth
		{
			get { return ClientSize.Width - vScroll.Width; }
		}

		private int ViewHeight
		{
			get { return ClientSize.Height - hScroll.Height; }
		}

		/// <summary>
		/// The frozen counts are clamped so a freeze beyond the grid does not read past the edges.
		/// Each bar is fitted to the content beyond the frozen region against the view beyond it.
		/// </summary>
		private void Measure()
		{
			colX = new int[colCount + 1];
			for(int col=0; col<colCount; col++)
				colX[col + 1] = colX[col] + colWidths[col];
			rowY = new int[rows.Count + 1];
			for(int row=0; row<rows.Count; row++)
				rowY[row + 1] = rowY[row] + GetRowHeight(row);
			frozenWidth		= colX[Math.Min(freezeCol, colCount)];
			frozenHeight	= rowY[Math.Min(freezeRow, rows.Count)];
			Fit(hScroll, colX[colCount] - frozenWidth, ViewWidth - frozenWidth);
			Fit(vScroll, rowY[rows.Count] - frozenHeight, ViewHeight - frozenHeight);
		}

		/// <summary>
		/// When the scrollable content fits, or the view has no room, the bar is reset and
		/// disabled. Otherwise Maximum = content - 1 and LargeChange = view, so the largest
		/// reachable Value is content - view; content 500 with view 200 allows 0 to 300. The
		/// current Value is clamped again because the content may have shrunk.
		/// </summary>
		private void Fit(ScrollBar bar, int content, int view)
		{
			if(content <= view || view <= 0)
			{
				bar.Value	= 0;
				bar.Enabled	= false;
				return;
			}
			bar.Enabled		= true;
			bar.Maximum		= content - 1;
			bar.LargeChange	= view;
			bar.SmallChange	= Font.Height + 6;
			SetScroll(bar, bar.Value);
		}

		/// <summary>
		/// Clamps to the range a user can reach; Maximum 499 with LargeChange 200 gives 0 to 300.
		/// Changing Value raises ValueChanged, which runs OnScrolled and commits any open edit.
		/// </summary>
		private void SetScroll(ScrollBar bar, int value)
		{
			bar.Value = Math.Max(0, Math.Min(value, bar.Maximum - bar.LargeChange + 1));
		}

		/// <summary>
		/// start and end are content coordinates, and the scrolling pane shows screen positions
		/// from frozenSize to view. A cell that starts under the frozen area is scrolled until its
		/// start meets the frozen edge. A cell that ends past the view is scrolled until its end
		/// meets the view edge, but never so far that its start goes under the frozen area. With
		/// frozenSize 20, view 200, Value 0 and a cell spanning 250 to 280, Value becomes min(80,
		/// 230) = 80 and the cell shows at 170 to 200.
		/// </summary>
		private void Reveal(ScrollBar bar, int start, int end, int frozenSize, int view)
		{
			if(start - bar.Value < frozenSize)
				SetScroll(bar, start - frozenSize);
			else if(end - bar.Value > view)
				SetScroll(bar, Math.Min(end - view, start - frozenSize));
		}

		/// <summary>
		/// Frozen columns are drawn at their content position, and the others shift left by the
		/// scroll offset.
		/// </summary>
		private int ScreenX(int col)
		{
			return col < freezeCol ? colX[col] : colX[col] - hScroll.Value;
		}

		private int ScreenY(int row)
		{
			return row < freezeRow ? rowY[row] : rowY[row] - vScroll.Value;
		}

		/// <summary>
		/// A merged cell extends from its own column to the right edge of the last column.
		/// </summary>
		private Rectangle CellBounds(SpreadsheetCell cell)
		{
			int width = cell.merged ? colX[colCount] - colX[cell.col] : colWidths[cell.col];
			return new Rectangle(ScreenX(cell.col), ScreenY(cell.row), width, rowY[cell.row + 1] - rowY[cell.row]);
		}

		/// <summary>
		/// Returns one of the four clip areas (corner, frozen rows, frozen columns or scrolling
		/// body), bounded by the frozen sizes and the view size.
		/// </summary>
		private Rectangle Pane(bool frozenRow, bool frozenCol)
		{
			return Rectangle.FromLTRB(frozenCol ? 0 : frozenWidth, frozenRow ? 0 : frozenHeight,
				frozenCol ? frozenWidth : ViewWidth, frozenRow ? frozenHeight : ViewHeight);
		}

		/// <summary>
		/// A merged cell spans both column panes of its row band.
		/// </summary>
		private Rectangle Pane(SpreadsheetCell cell)
		{
			bool frozenRow = cell.row < freezeRow;
			if(cell.merged)
				return Rectangle.Union(Pane(frozenRow, true), Pane(frozenRow, false));
			return Pane(frozenRow, cell.col < freezeCol);
		}

		/// <summary>
		/// Maps a screen coordinate to an index, or returns -1 outside the view or past the last
		/// edge. Positions inside the frozen band are searched among the first frozenCount entries
		/// as they are; other positions are shifted by the scroll offset and searched from
		/// frozenCount on. Hidden rows have equal edges and are never hit. With rowY 0, 20, 40, 60,
		/// one frozen row and offset 20, y = 25 becomes 45 and finds row 2.
		/// </summary>
		private static int Find(int[] edges, int position, int frozenCount, int frozenSize, int offset, int view)
		{
			if(position < 0 || position >= view)
				return -1;
			int start = 0;
			int end = Math.Min(frozenCount, edges.Length - 1);
			if(position >= frozenSize)
			{
				position += offset;
				start = end;
				end = edges.Length - 1;
			}
			for(int index=start; index<end; index++)
			{
				if(position >= edges[index] && position < edges[index + 1])
					return index;
			}
			return -1;
		}

		/// <summary>
		/// The caller must run Measure first. A merged cell further left in the same row covers the
		/// hit column, so the first such cell is returned; otherwise the indexer supplies the cell
		/// and creates it if needed.
		/// </summary>
		private SpreadsheetCell CellAt(int x, int y)
		{
			int row = Find(rowY, y, freezeRow, frozenHeight, vScroll.Value, ViewHeight);
			int col = Find(colX, x, freezeCol, frozenWidth, hScroll.Value, ViewWidth);
			if(row < 0 || col < 0)
				return null;
			for(int merge=0; merge<col; merge++)
			{
				if(Row(row).Cells[merge] != null && Row(row).Cells[merge].merged)
					return Row(row).Cells[merge];
			}
			return this[row, col];
		}

		/// <summary>
		/// Borders can be dragged only in the last frozen row and only when AllowColumnResize is
		/// set. Columns are checked from right to left within 3 pixels of each right edge, skipping
		/// zero-width columns and scrolled columns whose edge lies under the frozen area.
		/// </summary>
		private int BorderAt(int x, int y)
		{
			if(!allowColumnResize || Find(rowY, y, freezeRow, frozenHeight, vScroll.Value, ViewHeight) != freezeRow - 1)
				return -1;
			for(int col=colCount - 1; col>=0; col--)
			{
				int edge = ScreenX(col) + colWidths[col];
				if(colWidths[col] > 0 && Math.Abs(x - edge) <= 3 && (col < freezeCol || edge > frozenWidth))
					return col;
			}
			return -1;
		}
		#endregion

		#region Painting
		/// <summary>
		/// Paints the four panes in the order corner, frozen rows, frozen columns, body, each
		/// clipped so scrolled cells cannot draw over frozen ones. Each pane skips zero-size rows
		/// and columns and those ending before the clip, and stops at the first one starting past
		/// it. Merged cells are collected and painted afterwards across both column panes so
		/// neighbouring cells do not cover them. The selection outline is drawn last, inset by one
		/// pixel.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Cleared before the early return so Repaint can invalidate again even while Redraw is
			// off.
			paintPending = false;
			if(!redraw)
				return;
			Measure();
			Graphics graphics = e.Graphics;
			graphics.Clear(BackColor);
			ArrayList merged = new ArrayList();
			for(int pane=0; pane<4; pane++)
			{
				bool frozenRow = pane < 2;
				bool frozenCol = pane % 2 == 0;
				Rectangle clip = Pane(frozenRow, frozenCol);
				graphics.SetClip(clip);
				int lastRow = frozenRow ? Math.Min(freezeRow, rows.Count) : rows.Count;
				for(int row = frozenRow ? 0 : freezeRow; row < lastRow; row++)
				{
					int y = ScreenY(row);
					int height = rowY[row + 1] - rowY[row];
					if(height == 0 || y + height <= clip.Top)
						continue;
					if(y >= clip.Bottom)
						break;
					int lastCol = frozenCol ? Math.Min(freezeCol, colCount) : colCount;
					for(int col = frozenCol ? 0 : freezeCol; col < lastCol; col++)
					{
						int x = ScreenX(col);
						if(colWidths[col] == 0 || x + colWidths[col] <= clip.Left)
							continue;
						if(x >= clip.Right)
							break;
						SpreadsheetCell cell = Row(row).Cells[col];
						if(cell != null && cell.merged)
							merged.Add(cell);
						else
							PaintCell(graphics, cell, new Rectangle(x, y, colWidths[col], height));
					}
				}
			}
			foreach(SpreadsheetCell cell in merged)
			{
				graphics.SetClip(Pane(cell));
				PaintCell(graphics, cell, CellBounds(cell));
			}
			// The outline is skipped when the selected cell belongs to another grid or its row has
			// been removed.
			if(currentCell != null && currentCell.grid == this && currentCell.row < rows.Count)
			{
				graphics.SetClip(Pane(currentCell));
				Rectangle bounds = CellBounds(currentCell);
				bounds.Inflate(-1, -1);
				using(Pen pen = new Pen(SystemColors.Highlight, 2))
					graphics.DrawRectangle(pen, bounds);
			}
		}

		/// <summary>
		/// A null slot gets only grid lines. A GridCell image is drawn at the left edge and its
		/// text starts after it, which produces the outline indent; other images follow
		/// TxtImageAlignment and the text may overlap them. Text is drawn on one line, aligned by
		/// TxtAlignment and trimmed with an ellipsis. Only the right and bottom edges are drawn, so
		/// neighbouring cells share lines. An explicit border colour wins over the defaults, and
		/// label cells get a darker line when grid lines are shown.
		/// </summary>
		private void PaintCell(Graphics graphics, SpreadsheetCell cell, Rectangle bounds)
		{
			Color line = showGridLines ? Color.LightGray : Color.Empty;
			if(cell != null)
			{
				using(SolidBrush back = new SolidBrush(cell.TxtBackColor))
					graphics.FillRectangle(back, bounds);
				Rectangle text = bounds;
				Image image = cell.MkImage;
				if(image != null && cell is GridCell)
				{
					graphics.DrawImage(image, bounds.X + 2, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
					text.X		+= image.Width + 2;
					text.Width	-= image.Width + 2;
				}
				else if(image != null)
				{
					graphics.DrawImage(image, Place(Horizontal(cell.TxtImageAlignment), bounds.X, bounds.Width, image.Width),
						Place(Vertical(cell.TxtImageAlignment), bounds.Y, bounds.Height, image.Height), image.Width, image.Height);
				}
				string value = cell.Value.ToString();
				if(value.Length > 0)
				{
					StringFormat format = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.LineLimit);
					format.Alignment		= Horizontal(cell.TxtAlignment);
					format.LineAlignment	= Vertical(cell.TxtAlignment);
					format.Trimming			= StringTrimming.EllipsisCharacter;
					text.Inflate(-2, 0);
					using(SolidBrush fore = new SolidBrush(cell.TxtFontColor))
						graphics.DrawString(value, cell.TxtFont != null ? cell.TxtFont : Font, fore, text, format);
				}
				if(!cell.borderColor.IsEmpty)
					line = cell.borderColor;
				else if(showGridLines && cell is LabelCell)
					line = SystemColors.ControlDark;
			}
			if(line.IsEmpty)
				return;
			using(Pen pen = new Pen(line, cell != null ? cell.borderWidth : 1f))
			{
				graphics.DrawLine(pen, bounds.Right - 1, bounds.Y, bounds.Right - 1, bounds.Bottom - 1);
				graphics.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
			}
		}

		/// <summary>
		/// ContentAlignment values form a three-by-three bit grid with one hex digit per vertical
		/// band. The mask 0x222 picks the centre column in all three bands and 0x444 picks the
		/// right column, so MiddleRight (0x40) gives Far.
		/// </summary>
		private static StringAlignment Horizontal(ContentAlignment alignment)
		{
			if(((int)alignment & 0x222) != 0)
				return StringAlignment.Center;
			if(((int)alignment & 0x444) != 0)
				return StringAlignment.Far;
			return StringAlignment.Near;
		}

		/// <summary>
		/// The mask 0x7 picks the top band and 0x700 the bottom band, and anything else is centred.
		/// </summary>
		private static StringAlignment Vertical(ContentAlignment alignment)
		{
			if(((int)alignment & 0x7) != 0)
				return StringAlignment.Near;
			if(((int)alignment & 0x700) != 0)
				return StringAlignment.Far;
			return StringAlignment.Center;
		}

		/// <summary>
		/// Offset of an item within the given space; centring 16 pixels in 100 starting at 10 gives
		/// 52.
		/// </summary>
		private static int Place(StringAlignment alignment, int start, int space, int size)
		{
			if(alignment == StringAlignment.Center)
				return start + (space - size) / 2;
			if(alignment == StringAlignment.Far)
				return start + space - size;
			return start;
		}
		#endregion

		#region Mouse and keys
		/// <summary>
		/// Reacts to the left button only, and any open edit is committed first. A press on a
		/// draggable border starts a column resize instead of selecting. A double-click only
		/// records the cell, and Doubled is raised on release. A single click selects the cell and
		/// raises Clicked; clicking the already selected cell opens its editor, unless a Clicked
		/// handler moved the selection.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if(e.Button != MouseButtons.Left)
				return;
			EndEdit(true);
			Focus();
			Measure();
			resizeCol = BorderAt(e.X, e.Y);
			SpreadsheetCell cell = resizeCol < 0 ? CellAt(e.X, e.Y) : null;
			if(cell == null)
				return;
			if(e.Clicks > 1)
			{
				doubledCell = cell;
				return;
			}
			bool selected = cell == currentCell;
			SelectCell(cell);
			cell.RaiseClicked();
			if(selected && cell == currentCell)
				BeginEdit(null);
		}

		/// <summary>
		/// While a border is dragged, the new width is the distance from the column's screen left
		/// edge to the pointer, but no less than MinColWidth; a left edge at 100 with the pointer
		/// at 150 gives 50.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Measure();
			if(resizeCol >= 0)
				SetColWidth(resizeCol, Math.Max(minColWidth, e.X - ScreenX(resizeCol)));
			else
				Cursor = BorderAt(e.X, e.Y) >= 0 ? Cursors.VSplit : cellCursor;
		}

		/// <summary>
		/// Ends any drag. The recorded cell is cleared before Doubled is raised, so the event fires
		/// once per double-click.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			resizeCol = -1;
			SpreadsheetCell cell = doubledCell;
			doubledCell = null;
			if(cell != null)
				cell.RaiseDoubled();
		}

		/// <summary>
		/// Each 120-unit wheel notch scrolls three default row heights, so font height 13 gives 57
		/// pixels; integer division drops partial notches.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			SetScroll(vScroll, vScroll.Value - e.Delta / 120 * 3 * (Font.Height + 6));
		}

		/// <summary>
		/// Lets arrows, Tab and Enter reach OnKeyDown instead of being used for dialog navigation.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			switch(keyData & Keys.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
				case Keys.Tab:
				case Keys.Enter:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// GridControlKeyPressEvent runs first and can set Handled to stop the default navigation.
		/// Shift+Tab moves left, and Enter or F2 opens the editor.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if(GridControlKeyPressEvent != null)
				GridControlKeyPressEvent(this, e);
			if(e.Handled || currentCell == null)
				return;
			switch(e.KeyCode)
			{
				case Keys.Up:
					MoveSelection(-1, 0);
					break;
				case Keys.Down:
					MoveSelection(1, 0);
					break;
				case Keys.Left:
					MoveSelection(0, -1);
					break;
				case Keys.Right:
					MoveSelection(0, 1);
					break;
				case Keys.Tab:
					MoveSelection(0, e.Shift ? -1 : 1);
					break;
				case Keys.F2:
				case Keys.Enter:
					BeginEdit(null);
					break;
			}
		}

		/// <summary>
		/// A printable character typed on a selected cell opens the editor with that character
		/// replacing the cell text.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if(editCell == null && currentCell != null && !Char.IsControl(e.KeyChar))
				BeginEdit(e.KeyChar.ToString());
		}

		/// <summary>
		/// Steps over zero-height rows and zero-width columns in the direction of travel; if that
		/// runs off the grid, the selection stays where it is. Moving down from row 1 with row 2
		/// hidden lands on row 3.
		/// </summary>
		private void MoveSelection(int rowStep, int colStep)
		{
			Measure();
			int row = currentCell.row + rowStep;
			int col = currentCell.col + colStep;
			while(rowStep != 0 && row >= 0 && row < rows.Count && rowY[row + 1] == rowY[row])
				row += rowStep;
			while(colStep != 0 && col >= 0 && col < colCount && colWidths[col] == 0)
				col += colStep;
			if(row >= 0 && row < rows.Count && col >= 0 && col < colCount)
				SelectCell(this[row, col]);
		}

		/// <summary>
		/// An open editor would be left at a stale position, so the edit is committed before the
		/// view is redrawn.
		/// </summary>
		private void OnScrolled(object sender, EventArgs e)
		{
			EndEdit(true);
			Invalidate();
		}
		#endregion

		#region Editing
		/// <summary>
		/// Requires a current cell, and cells with EditOptions.None open no editor. The editor
		/// covers only the visible part of the cell. HotComboBox requires a DropDownCell and opens
		/// its list at once with the current value preselected. Both text formats share one TextBox
		/// and start with either the typed character or the cell text, with the caret at the end.
		/// </summary>
		private void BeginEdit(string text)
		{
			SpreadsheetCell cell = currentCell;
			if(cell.TxtCellFormat == EditOptions.None)
				return;
			Measure();
			Rectangle bounds = Rectangle.Intersect(CellBounds(cell), Pane(cell));
			editCell = cell;
			if(cell.TxtCellFormat == EditOptions.HotComboBox)
			{
				combo.Items.Clear();
				combo.Items.AddRange(((DropDownCell)cell).items.ToArray());
				combo.SelectedItem	= cell.Value;
				combo.Font			= Font;
				combo.Bounds		= bounds;
				combo.Visible		= true;
				combo.Focus();
				combo.DroppedDown	= true;
				return;
			}
			bool paragraph = cell.TxtCellFormat == EditOptions.ParagraphBox;
			editor.Multiline		= paragraph;
			editor.AcceptsReturn	= paragraph;
			editor.ScrollBars		= paragraph ? ScrollBars.Vertical : ScrollBars.None;
			if(paragraph)
			{
				// A paragraph editor is at least four lines tall, so font height 13 gives at least
				// 58 pixels, and it moves up when needed to stay inside the view.
				bounds.Height	= Math.Max(bounds.Height, Font.Height * 4 + 6);
				bounds.Y		= Math.Max(0, Math.Min(bounds.Y, ViewHeight - bounds.Height));
			}
			editor.Font			= cell.TxtFont != null ? cell.TxtFont : Font;
			// When the cell's local menu is disabled, the text box uses the empty noMenu instead
			// of its default context menu.
			editor.ContextMenu	= cell.EnabledLocalMenu ? null : noMenu;
			editor.Text			= text != null ? text : cell.Value.ToString();
			editor.Bounds		= bounds;
			editor.Visible		= true;
			editor.Focus();
			editor.Select(editor.TextLength, 0);
		}

		/// <summary>
		/// Combo values are converted to the cell's valueType, and when nothing is selected the
		/// value is null and nothing is written. Focus returns to the grid only if an editor held
		/// it. With commit false, the edited value is discarded.
		/// </summary>
		private void EndEdit(bool commit)
		{
			SpreadsheetCell cell = editCell;
			if(cell == null)
				return;
			// Cleared before hiding and refocusing, because those raise LostFocus and re-enter
			// EndEdit; the re-entry then finds no edit and returns.
			editCell = null;
			object value = editor.Text;
			if(cell.TxtCellFormat == EditOptions.HotComboBox)
				value = combo.SelectedItem == null ? null : Convert.ChangeType(combo.SelectedItem, ((DropDownCell)cell).valueType);
			if(editor.Focused || combo.Focused)
				Focus();
			editor.Visible	= false;
			combo.Visible	= false;
			if(commit && value != null)
				SetCellValue(cell, value);
		}

		/// <summary>
		/// Escape cancels the edit. Enter commits in the single-line box and in the combo; in a
		/// paragraph box, Enter adds a line and Ctrl+Enter commits. Other keys reach the editor
		/// unchanged.
		/// </summary>
		private void OnEditorKeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Escape)
				EndEdit(false);
			else if(e.KeyCode == Keys.Enter && (!editor.Multiline || e.Control || sender == combo))
				EndEdit(true);
			else
				return;
			e.Handled = true;
		}

		/// <summary>
		/// When focus moved to a ToolBar on the form, editing goes on: focus is handed back to the
		/// text box after the current message through BeginInvoke. Otherwise the edit is committed.
		/// </summary>
		private void OnEditorLostFocus(object sender, EventArgs e)
		{
			Form form = FindForm();
			if(form != null && form.ActiveControl is ToolBar)
			{
				BeginInvoke(new MethodInvoker(KeepEditing));
				return;
			}
			EndEdit(true);
		}

		/// <summary>
		/// Focuses the editor only if it is still shown, because the edit may have ended in the
		/// meantime.
		/// </summary>
		private void KeepEditing()
		{
			if(editor.Visible)
				editor.Focus();
		}
		#endregion
	}
}
