/*
 * Base cell holding a value and the display settings that SheetGrid reads while painting and
 * editing. Setters that affect appearance call Changed, which asks the owning grid to repaint once
 * the cell has been placed. TxtCellFormat, EnabledLocalMenu and TrackChanges take effect only at
 * the next edit or value change. The grid fills grid, row and col on placement, and raises
 * Clicked, Doubled and ChangesMade from its mouse handling and from SetCellValue.
 */
using System;
using System.Drawing;

namespace Requirements.Controls.Spreadsheet.Models
{
	public class SpreadsheetCell
	{
		/// <summary>
		/// Set by SheetGrid.Place; the grid updates row when rows are inserted, removed or sorted.
		/// </summary>
		internal SheetGrid	grid;
		internal int		row;
		internal int		col;
		/// <summary>
		/// A merged cell is painted from its column to the grid's right edge, and hit tests over
		/// that span return it.
		/// </summary>
		internal bool		merged;
		internal float		borderWidth	= 1f;
		/// <summary>
		/// Color.Empty means the grid's default line colour is used.
		/// </summary>
		internal Color		borderColor	= Color.Empty;

		/// <summary>
		/// Starts non-null because the grid calls ToString on it when painting, editing and
		/// comparing.
		/// </summary>
		private object				cellValue			= "";
		private EditOptions			cellFormat			= EditOptions.None;
		private ContentAlignment	alignment			= ContentAlignment.MiddleLeft;
		private ContentAlignment	imageAlignment		= ContentAlignment.MiddleLeft;
		private Color				backColor			= Color.White;
		private Color				fontColor			= Color.Black;
		private Font				font				= null;
		private Image				image				= null;
		private int					additionalHeight	= 0;
		private bool				enabledLocalMenu	= true;
		private bool				trackChanges		= false;
		private CellDefaults		defaults			= null;

		public event EventHandler Clicked;
		public event EventHandler Doubled;
		public event EventHandler ChangesMade;

		public SpreadsheetCell()
		{
		}

		public SpreadsheetCell(object value)
		{
			cellValue = value;
		}

		/// <summary>
		/// Setting Value only repaints and never raises ChangesMade; SheetGrid.SetCellValue adds
		/// that step.
		/// </summary>
		public object Value
		{
			get { return cellValue; }
			set { cellValue = value; Changed(); }
		}

		public int Row
		{
			get { return row; }
		}

		public int Col
		{
			get { return col; }
		}

		public EditOptions TxtCellFormat
		{
			get { return cellFormat; }
			set { cellFormat = value; }
		}

		public ContentAlignment TxtAlignment
		{
			get { return alignment; }
			set { alignment = value; Changed(); }
		}

		public ContentAlignment TxtImageAlignment
		{
			get { return imageAlignment; }
			set { imageAlignment = value; Changed(); }
		}

		public Color TxtBackColor
		{
			get { return backColor; }
			set { backColor = value; Changed(); }
		}

		public Color TxtFontColor
		{
			get { return fontColor; }
			set { fontColor = value; Changed(); }
		}

		public Font TxtFont
		{
			get { return font; }
			set { font = value; Changed(); }
		}

		public Image MkImage
		{
			get { return image; }
			set { image = value; Changed(); }
		}

		public int AdditionalHeight
		{
			get { return additionalHeight; }
			set { additionalHeight = value; Changed(); }
		}

		public bool EnabledLocalMenu
		{
			get { return enabledLocalMenu; }
			set { enabledLocalMenu = value; }
		}

		public bool TrackChanges
		{
			get { return trackChanges; }
			set { trackChanges = value; }
		}

		/// <summary>
		/// The font and colours are copied once at assignment, so later changes to the CellDefaults
		/// object are not seen. Assigning null throws.
		/// </summary>
		public CellDefaults Defaults
		{
			get { return defaults; }
			set
			{
				defaults	= value;
				font		= value.TxtFont;
				backColor	= value.TxtBackColor;
				fontColor	= value.TxtFontColor;
				Changed();
			}
		}

		public void ColourBorder(Color color)
		{
			borderColor = color;
			Changed();
		}

		/// <summary>
		/// Only EditState.Start marks the cell as merged. The width is stored without a repaint,
		/// and the colour setters that follow trigger it.
		/// </summary>
		public static void SetMergeCells(SpreadsheetCell cell, EditState state, float borderWidth, Color backColor, Color borderColor)
		{
			cell.merged			= state == EditState.Start;
			cell.borderWidth	= borderWidth;
			cell.TxtBackColor	= backColor;
			cell.ColourBorder(borderColor);
		}

		internal void RaiseClicked()
		{
			if(Clicked != null)
				Clicked(this, EventArgs.Empty);
		}

		internal void RaiseDoubled()
		{
			if(Doubled != null)
				Doubled(this, EventArgs.Empty);
		}

		internal void RaiseChangesMade()
		{
			if(ChangesMade != null)
				ChangesMade(this, EventArgs.Empty);
		}

		/// <summary>
		/// Does nothing before the cell is placed, so a cell can be set up before it joins a grid.
		/// </summary>
		private void Changed()
		{
			if(grid != null)
				grid.Repaint();
		}
	}
}
