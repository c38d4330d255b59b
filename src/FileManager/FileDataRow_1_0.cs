using System;
using System.Collections;

namespace Requirements.FileManager
{
	/// <summary>
	/// One requirement row as MainForm.SaveDocument writes it to a document file
	/// and OpenDocument reads it back.
	/// </summary>
	[Serializable]
	public class FileDataRow_1_0
	{
		public int			_Row			= 0;
		public bool			_IsParent		= false;
		public int			_Indentation	= 0;
		public bool			_IsFlagged		= false;
		public ArrayList	_ColumnData		= new ArrayList();
	}
}
