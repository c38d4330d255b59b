// Stand-in for Microsoft Excel automation (the Excel interop namespace): keeps the cells
// and writes them on SaveAs as plain text, one row a line, cells separated by tabs.
using System.Collections;
using System.IO;

namespace Excel
{
	public enum XlWBATemplate { xlWBATWorksheet = -4167 }
	public enum XlRangeValueDataType { xlRangeValueDefault = 10 }
	public enum XlFileFormat { xlWorkbookNormal = -4143 }
	public enum XlSaveAsAccessMode { xlShared = 2 }
	public enum XlSaveConflictResolution { xlLocalSessionChanges = 2 }

	public class ApplicationClass
	{
		public bool Visible;
		public Workbooks Workbooks = new Workbooks();

		public void Quit()
		{
		}
	}

	public class Workbooks
	{
		public Workbook Add(object template)
		{
			return new Workbook();
		}
	}

	public interface _Workbook
	{
		void Close(object saveChanges, object filename, object routeWorkbook);
	}

	public class Workbook : _Workbook
	{
		public Sheets Worksheets = new Sheets();

		/// <summary>
		/// Writes tab-separated plain text and ignores every argument except filename, unlike
		/// Excel, which saves in the requested file format.
		/// </summary>
		public void SaveAs(object filename, object fileFormat, object password, object writeResPassword, object readOnlyRecommended, object createBackup, XlSaveAsAccessMode accessMode, object conflictResolution, object addToMru, object textCodepage, object textVisualLayout, object local)
		{
			StreamWriter writer = new StreamWriter((string)filename);
			foreach(ArrayList row in Worksheets.worksheet.rows)
				writer.WriteLine(string.Join("\t", (string[])row.ToArray(typeof(string))));
			writer.Close();
		}

		public void Close(object saveChanges, object filename, object routeWorkbook)
		{
		}
	}

	public class Sheets
	{
		internal Worksheet worksheet = new Worksheet();

		/// <summary>
		/// Ignores the index and returns the one worksheet, unlike Excel, which looks a sheet up by
		/// index or name.
		/// </summary>
		public object this[object index]
		{
			get { return worksheet; }
		}
	}

	public class Worksheet
	{
		public string Name;
		public Range Cells;
		internal ArrayList rows = new ArrayList();

		internal Worksheet()
		{
			Cells = new Range(this, 0, 0);
		}
	}

	public class Range
	{
		Worksheet sheet;
		int row, col;

		internal Range(Worksheet sheet, int row, int col)
		{
			this.sheet = sheet;
			this.row = row;
			this.col = col;
		}

		public object this[object row, object column]
		{
			get { return new Range(sheet, (int)row, (int)column); }
		}

		public void set_Value(object rangeValueDataType, object value)
		{
			while(sheet.rows.Count < row)
				sheet.rows.Add(new ArrayList());
			ArrayList cells = (ArrayList)sheet.rows[row - 1];
			while(cells.Count < col)
				cells.Add("");
			cells[col - 1] = value.ToString();
		}
	}
}
