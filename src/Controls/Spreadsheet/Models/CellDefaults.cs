/*
 * A font and two colours that SpreadsheetCell.Defaults copies into a cell.
 */
using System.Drawing;

namespace Requirements.Controls.Spreadsheet.Models
{
	public class CellDefaults
	{
		public Font		TxtFont			= null;
		public Color	TxtBackColor	= Color.White;
		public Color	TxtFontColor	= Color.Black;
	}
}
