/*
 * Enumerations choosing a cell's in-place editor, its merge state and an alignment mode.
 */
namespace Requirements.Controls.Spreadsheet
{
	public enum EditOptions
	{
		None,
		TextBox,
		ParagraphBox,
		HotComboBox
	}

	public enum EditState
	{
		Start
	}

	public enum AlignmentFlags
	{
		All,
		Vertical
	}
}
