using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Requirements.Controls.Spreadsheet;
using Requirements.Forms;
using Xunit;

namespace Requirements.Tests
{
	/// <summary>
	/// Saving through File > Save and opening again from the recent files.
	/// </summary>
	public class FileTests
	{
		[Fact]
		public void SavedFilesListInTheRecentFilesAndOpenFromThere()
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);
			RegistryKey settings = Registry.CurrentUser.CreateSubKey(@"Software\ProductDesigner\Settings");
			for(int x=1; x<=4; x++)
				settings.DeleteValue("File" + x, false);
			MainForm main = TestSupport.NewMainForm();
			SheetGrid grid = (SheetGrid)TestSupport.Field(main, "grid");
			string[] names = { "A", "B", "C" };
			foreach(string name in names)
			{
				grid[2,4].Value = "Requirement of " + name;
				TestSupport.SetField(main, "m_fileName", Path.Combine(folder, name + ".prd"));
				main.OnSave(null, EventArgs.Empty);
			}
			Assert.Equal("C.prd", Path.GetFileName(((MenuItem)TestSupport.Field(main, "menuItemFile1")).Text));
			Assert.Equal("B.prd", Path.GetFileName(((MenuItem)TestSupport.Field(main, "menuItemFile2")).Text));
			Assert.Equal("A.prd", Path.GetFileName(((MenuItem)TestSupport.Field(main, "menuItemFile3")).Text));
			Assert.False(((MenuItem)TestSupport.Field(main, "menuItemFile4")).Visible);

			TestSupport.Call(main, "OnFile2", null, EventArgs.Empty);
			Assert.Equal("Requirement of B", grid[2,4].Value.ToString());
			main.Close();
		}
	}
}
