/*
 * A cell edited through the grid's drop-down list. Its items are copied and sorted once, and the
 * chosen item is converted to valueType when editing ends.
 */
using System;
using System.Collections;

namespace Requirements.Controls.Spreadsheet.Models
{
	public class DropDownCell : SpreadsheetCell
	{
		internal Type		valueType;
		internal ArrayList	items;

		public DropDownCell(Type valueType, object value, ICollection items) : base(value)
		{
			this.valueType	= valueType;
			this.items		= new ArrayList(items);
			this.items.Sort();
		}
	}
}
