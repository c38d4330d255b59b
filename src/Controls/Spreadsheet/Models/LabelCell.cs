/*
 * A text cell with the system control colour as its background; SheetGrid draws its grid lines
 * darker.
 */
using System.Drawing;

namespace Requirements.Controls.Spreadsheet.Models
{
	public class LabelCell : SpreadsheetCell
	{
		public LabelCell(string text, bool wordWrap, object image, object tag) : base(text)
		{
			TxtBackColor = SystemColors.Control;
		}
	}
}
