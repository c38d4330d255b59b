/*
 * Checks saving and reopening documents: the recent files list under the File menu, rows kept in
 * place across a gap, and the warnings shown when a file cannot be read or written. Files go to
 * temporary paths. WhenShown handlers answer the open and save warnings and store each box's title
 * and text in the warning field.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Microsoft.Win32;
using Requirements.Controls.Spreadsheet;
using Requirements.Forms;
using Xunit;

namespace Requirements.Tests
{
	/// <summary>
	/// Saving through File > Save and opening again from the recent files; files that fail.
	/// </summary>
	public class FileTests
	{
		[Fact]
		public void SavedFilesListInTheRecentFilesAndOpenFromThere()
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);
			RegistryKey settings = Registry.CurrentUser.CreateSubKey(@"Software\ProductDesigner\Settings");
			// The recent file entries File1 to File4 are cleared first so earlier runs cannot fill
			// the list.
			for(int x=1; x<=4; x++)
				settings.DeleteValue("File" + x, false);
			MainForm main = TestSupport.NewMainForm();
			SheetGrid grid = (SheetGrid)TestSupport.Field(main, "grid");
			string[] names = { "A", "B", "C" };
			foreach(string name in names)
			{
				grid[2,4].Value = "Requirement of " + name;
				// Setting the private file name makes OnSave write to that path without a Save As
				// dialog.
				TestSupport.SetField(main, "m_fileName", Path.Combine(folder, name + ".prd"));
				main.OnSave(null, EventArgs.Empty);
			}
			// The list holds the newest save first: after saving A, B and C it shows C, B, A, and
			// the fourth entry stays hidden.
			Assert.Equal("C.prd", Path.GetFileName(((MenuItem)TestSupport.Field(main, "menuItemFile1")).Text));
			Assert.Equal("B.prd", Path.GetFileName(((MenuItem)TestSupport.Field(main, "menuItemFile2")).Text));
			Assert.Equal("A.prd", Path.GetFileName(((MenuItem)TestSupport.Field(main, "menuItemFile3")).Text));
			Assert.False(((MenuItem)TestSupport.Field(main, "menuItemFile4")).Visible);

			// The second entry is B.prd, so opening it brings back the row text of that save.
			TestSupport.Call(main, "OnFile2", null, EventArgs.Empty);
			Assert.Equal("Requirement of B", grid[2,4].Value.ToString());
			main.Close();
		}

		[Fact]
		public void RowsBelowAGapOfEmptyRowsOpenInTheirPlace()
		{
			string file = Path.GetTempFileName();
			MainForm main = TestSupport.NewMainForm();
			SheetGrid grid = (SheetGrid)TestSupport.Field(main, "grid");
			grid[2,4].Value = "Before the gap";
			// Rows 3 to 9 are left empty; the open must put row 10 back at row 10 rather than
			// close up the gap.
			grid[10,4].Value = "After the gap";
			main.SaveDocument(file);
			main.OpenDocument(file);
			Assert.Equal("Before the gap", grid[2,4].Value.ToString());
			Assert.Equal("After the gap", grid[10,4].Value.ToString());
			Assert.Equal("", grid[8,4].Value.ToString());
			main.Close();
		}

		string warning;

		void ReadWarning(Form form)
		{
			warning = form.Text + ": " + (string)TestSupport.Field(form, "msgbox_text");
			TestSupport.Press(form, "OK");
		}

		string Open(MainForm main, byte[] contents)
		{
			string file = Path.GetTempFileName();
			File.WriteAllBytes(file, contents);
			// Reset so that a call showing no warning returns null.
			warning = null;
			TestSupport.WhenShown(typeof(Form), "File Open Warning", new TestSupport.FormAction(ReadWarning));
			main.OpenDocument(file);
			return warning;
		}

		[Fact]
		public void FilesThatCannotBeReadOrWrittenAreReported()
		{
			string file = Path.GetTempFileName();
			MainForm main = TestSupport.NewMainForm();
			SheetGrid grid = (SheetGrid)TestSupport.Field(main, "grid");
			grid[2,4].Value = "Kept";
			main.SaveDocument(file);
			byte[] saved = File.ReadAllBytes(file);

			// The first half of a valid file fails to open.
			byte[] cut = new byte[saved.Length / 2];
			Array.Copy(saved, cut, cut.Length);
			Assert.StartsWith("File Open Warning: ", Open(main, cut));

			// A file whose first object is of a type no document holds: its other objects are those of a saved document.
			MemoryStream stream = new MemoryStream(saved);
			BinaryFormatter formatter = new BinaryFormatter();
			// Reading the first object moves the stream to where the rest of the document's
			// objects start.
			formatter.Deserialize(stream);
			MemoryStream other = new MemoryStream();
			formatter.Serialize(other, new Version(1, 0));
			other.Write(saved, (int)stream.Position, saved.Length - (int)stream.Position);
			// The warning text ends with the name of the unexpected type.
			Assert.EndsWith("System.Version.", Open(main, other.ToArray()));
			// After the failed opens, row 2 no longer holds the saved text.
			Assert.Equal("", grid[2,4].Value.ToString());

			warning = null;
			TestSupport.WhenShown(typeof(Form), "File Save Warning", new TestSupport.FormAction(ReadWarning));
			// No directory named file plus ".missing" is created, so the save fails, reports it
			// and leaves the document unsaved.
			main.SaveDocument(Path.Combine(file + ".missing", "A.prd"));
			Assert.StartsWith("File Save Warning: ", warning);
			Assert.False((bool)TestSupport.Field(main, "documentSaved"));
			TestSupport.SetField(main, "documentSaved", true);
			main.Close();
		}
	}
}
