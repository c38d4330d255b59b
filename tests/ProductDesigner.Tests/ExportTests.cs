/*
 * Exports a three-row document to Excel, Word and Project and reads back the single file each
 * export writes into a temporary folder. Each export checks the Office registry path for its
 * program's key, so the tests create that key first, or delete the whole Office tree to get the
 * warning instead. WhenShown handlers answer the Save As and Information dialogs, and the asserts
 * read the output as tab- and newline-separated text.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Requirements.Controls.Spreadsheet;
using Requirements.Forms;
using Xunit;

namespace Requirements.Tests
{
	/// <summary>
	/// Export to Excel, Word and Project through the Office stand-ins (stubs/Office).
	/// </summary>
	public class ExportTests
	{
		/// <summary>
		/// Each test instance gets its own random folder, so the one-file checks see only that
		/// test's output.
		/// </summary>
		string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		string title;
		bool informed = false;
		string warning = null;

		MainForm NewDocument()
		{
			Directory.CreateDirectory(folder);
			MainForm form = TestSupport.NewMainForm();
			SheetGrid grid = (SheetGrid)TestSupport.Field(form, "grid");
			Enter(grid, 2, "Login", "1", "3", "Users sign in");
			Enter(grid, 3, "Password reset", "2", "5", "By mail");
			Enter(grid, 4, "Reports", "3", "2", "Monthly");
			grid.SelectCell(grid[3,4]);
			// Row 3 is indented under row 2, giving the exports one nested requirement.
			form.IndentRequirement();
			((SaveFileDialog)TestSupport.Field(form, "saveDialog")).InitialDirectory = folder;
			title = (string)TestSupport.Field(form, "projectTitle");
			return form;
		}

		static void Enter(SheetGrid grid, int row, string text, string priority, string effort, string description)
		{
			grid[row,4].Value = text;
			grid[row,5].Value = priority;
			grid[row,7].Value = effort;
			grid[row,10].Value = description;
		}

		void Run(MainForm form, string method)
		{
			TestSupport.Call(form, method);
			TestSupport.SetField(form, "documentSaved", true);
			form.Close();
		}

		string Export(string method, string program)
		{
			// The key names the program the export checks for; without it the export warns and
			// writes nothing.
			Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Office\11.0\" + program);
			MainForm form = NewDocument();
			TestSupport.WhenShown(typeof(Form), "Save As", new TestSupport.FormAction(PressSave));
			TestSupport.WhenShown(typeof(Form), "Information", new TestSupport.FormAction(PressOK));
			Run(form, method);
			Assert.True(informed);
			// Assert.Single fails unless exactly one file was written.
			StreamReader reader = new StreamReader(Assert.Single(Directory.GetFiles(folder)));
			string text = reader.ReadToEnd();
			reader.Close();
			return text;
		}

		void PressSave(Form form)
		{
			TestSupport.Press(form, "Save");
		}

		void PressOK(Form form)
		{
			informed = true;
			TestSupport.Press(form, "OK");
		}

		void ReadWarning(Form form)
		{
			warning = (string)TestSupport.Field(form, "msgbox_text");
			TestSupport.Press(form, "OK");
		}

		[Fact]
		public void ExcelGetsARowPerRequirement()
		{
			string text = Export("ExportToExcel", "Excel");
			// The first line is a tab-separated header; each requirement row carries its number,
			// then its summary, priority, effort and description at the positions the patterns
			// match.
			Assert.StartsWith("ID\tCATEGORY\tSUMMARY\tPRIORITY\tSOURCE\tEFFORT\tRESOURCE\tCREATE DATE\tDESCRIPTION\n", text);
			Assert.Matches("(?m)^1\t[^\t]*\tLogin\t1\t[^\t]*\t3\t.*\tUsers sign in$", text);
			Assert.Matches("(?m)^2\t[^\t]*\tPassword reset\t2\t[^\t]*\t5\t.*\tBy mail$", text);
			Assert.Matches("(?m)^3\t[^\t]*\tReports\t3\t[^\t]*\t2\t.*\tMonthly$", text);
		}

		[Fact]
		public void WordFillsTheTemplateWithTheIndentedList()
		{
			string template = Path.GetTempFileName();
			StreamWriter writer = new StreamWriter(template);
			writer.Write("$$PROJECT_NAME$$\n$$REQUIREMENTS_LIST$$\nEnd");
			writer.Close();
			Registry.LocalMachine.CreateSubKey(@"Software\ProductDesigner\Settings").SetValue("PrdTemplate", template);
			string text = Export("ExportToWord", "Word");
			File.Delete(template);
			// The title replaces the project name placeholder, and the list placeholder becomes
			// one line per requirement with a tab for each indent level, so the indented row
			// starts with a tab.
			Assert.Equal(title + "\nLogin\n\tPassword reset\nReports\nEnd", text);
		}

		[Fact]
		public void ProjectGetsATaskPerRequirement()
		{
			string text = Export("ExportToProject", "MS Project");
			// Each task line starts with the outline level, 2 for the indented row, and its fourth
			// field is the effort times 480: 3 gives 1440, 5 gives 2400 and 2 gives 960.
			Assert.Contains("\n1\tLogin\t1\t1440\tUsers sign in\n2\tPassword reset\t2\t2400\tBy mail\n1\tReports\t3\t960\tMonthly\n", text);
		}

		Thread dialogThread;

		void PressSaveNoting(Form form)
		{
			dialogThread = Thread.CurrentThread;
			TestSupport.Press(form, "Save");
		}

		[Fact]
		public void TheMenusExportRunsOnTheWindowsThread()
		{
			Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Office\11.0\Excel");
			MainForm form = NewDocument();
			TestSupport.WhenShown(typeof(Form), "Save As", new TestSupport.FormAction(PressSaveNoting));
			TestSupport.WhenShown(typeof(Form), "Information", new TestSupport.FormAction(PressOK));
			// The menu handler is called instead of the export method; the loop pumps messages
			// until the Information box has been answered or TestSupport.WaitSeconds have passed.
			TestSupport.Call(form, "OnSaveAsToExcel", null, EventArgs.Empty);
			DateTime end = DateTime.Now.AddSeconds(TestSupport.WaitSeconds);
			while(!informed && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			Assert.True(informed);
			// The Save As handler must have run on this test's thread, the one that owns the
			// windows.
			Assert.Same(Thread.CurrentThread, dialogThread);
			Assert.Single(Directory.GetFiles(folder));
			TestSupport.SetField(form, "documentSaved", true);
			form.Close();
		}

		[Fact]
		public void WithoutTheProgramNothingIsWritten()
		{
			// Deleting the Office key tree, with no error if it is absent, makes Word look not
			// installed.
			Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\Office", false);
			MainForm form = NewDocument();
			TestSupport.WhenShown(typeof(Form), "Warning", new TestSupport.FormAction(ReadWarning));
			Run(form, "ExportToWord");
			Assert.Equal("Unable to export requirements. Microsoft Word is not installed on this computer.", warning);
			Assert.Empty(Directory.GetFiles(folder));
		}
	}
}
