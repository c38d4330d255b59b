/*
 * An outline cell that becomes a parent or child in a collapsible tree through its indent level
 * compared with the GridCell directly above it in the same column. Indent and Outdent change the
 * level and, when asked, refresh the outline of this cell and of the one above. A refresh decides
 * whether a cell is a parent, makes parents bold and sets the tree image that SheetGrid draws
 * before the text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Requirements.Controls.Spreadsheet.Models
{
	public class GridCell : SpreadsheetCell
	{
		private int		indentLevel	= 0;
		private bool	isParent	= false;
		private bool	isExpanded	= true;

		public GridCell(string text) : base(text)
		{
		}

		public int IndentLevel
		{
			get { return indentLevel; }
			set { indentLevel = value; }
		}

		public bool IsParent
		{
			get { return isParent; }
			set { isParent = value; }
		}

		public bool IsExpanded
		{
			get { return isExpanded; }
			set { isExpanded = value; }
		}

		/// <summary>
		/// Indenting is refused in row 0, when the cell above is not a GridCell, beyond level 9, or
		/// more than one level deeper than the cell above. For example, with the cell above at
		/// level 2 and this cell at 1, Indent(2) gives level 3 and is accepted, while Indent(3)
		/// gives 4 and is ignored.
		/// </summary>
		public void Indent(int levels, bool updateOutline)
		{
			GridCell above = Above();
			int level = indentLevel + levels;
			if(above != null && level <= 9 && level <= above.indentLevel + 1)
				SetLevel(level, updateOutline);
		}

		public void Outdent(int levels, bool updateOutline)
		{
			SetLevel(Math.Max(indentLevel - levels, 0), updateOutline);
		}

		/// <summary>
		/// Loads the image from the Images folder under the startup path on each call; kind
		/// "expanded" at level 2 reads tree_expanded2.gif.
		/// </summary>
		internal static Image TreeImage(string kind, int level)
		{
			return Image.FromFile(Application.StartupPath + "/Images/tree_" + kind + level + ".gif");
		}

		private GridCell Above()
		{
			if(grid == null || row == 0)
				return null;
			return grid[row - 1, col] as GridCell;
		}

		private void SetLevel(int level, bool updateOutline)
		{
			indentLevel = level;
			if(!updateOutline)
				return;
			GridCell above = Above();
			if(above != null)
				above.UpdateOutline();
			UpdateOutline();
		}

		/// <summary>
		/// A cell is a parent when the next row's cell in this column is a deeper GridCell. A cell
		/// that has just become a parent starts expanded.
		/// </summary>
		private void UpdateOutline()
		{
			GridCell below = row + 1 < grid.RowCount ? grid[row + 1, col] as GridCell : null;
			bool parent = below != null && below.indentLevel > indentLevel;
			if(parent && !isParent)
				isExpanded = true;
			isParent = parent;
			if(isParent)
			{
				TxtFont	= new Font(grid.Font.Name, grid.Font.Size, FontStyle.Bold);
				MkImage	= TreeImage(isExpanded ? "expanded" : "collapsed", indentLevel);
			}
			else
			{
				TxtFont	= null;
				MkImage	= indentLevel > 0 ? TreeImage("spacer", indentLevel) : null;
			}
		}
	}
}
