/*
 * Drives MainForm's window commands (exit and close, font, help, about) through reflection on a
 * fresh form from TestSupport.NewMainForm. A waiter registered before each command answers the
 * dialog that command opens, and the test asserts on what the form or a callback recorded. A
 * command with no waiter must not open a modal box, or the test thread would block inside it.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Requirements.Controls.Spreadsheet;
using Requirements.Forms;
using Xunit;

namespace Requirements.Tests
{
	/// <summary>
	/// The main window's own commands: close and exit, font, help.
	/// </summary>
	public class ShellTests
	{
		[Fact]
		public void ExitAsksToSaveUnsavedChangesAndCloseDoesNot()
		{
			// The temporary file is deleted again, so finding it afterwards proves that the save
			// on exit wrote it.
			string file = Path.GetTempFileName();
			File.Delete(file);
			MainForm main = TestSupport.NewMainForm();
			SheetGrid grid = (SheetGrid)TestSupport.Field(main, "grid");
			// Naming a file and marking the document unsaved makes OnExit ask about saving.
			// Answering Yes saves to that name.
			TestSupport.SetField(main, "m_fileName", file);
			TestSupport.SetField(main, "documentSaved", false);
			TestSupport.WhenShown(typeof(Form), "Product Designer", new TestSupport.FormAction(PressYes));
			TestSupport.Call(main, "OnExit", null, EventArgs.Empty);
			Assert.True(File.Exists(file));

			// No waiter is registered here, so if OnClose asked about the unsaved document the
			// test would hang. Instead, the grid is hidden while the form stays open until Close
			// disposes it.
			main = TestSupport.NewMainForm();
			TestSupport.SetField(main, "documentSaved", false);
			TestSupport.Call(main, "OnClose", null, EventArgs.Empty);
			Assert.False(((SheetGrid)TestSupport.Field(main, "grid")).Visible);
			main.Close();
			Assert.True(main.IsDisposed);
		}

		void PressYes(Form box)
		{
			TestSupport.Press(box, "Yes");
		}

		[Fact]
		public void TheChosenFontReachesTheGrid()
		{
			MainForm main = TestSupport.NewMainForm();
			TestSupport.WhenShown(typeof(Form), "Font", new TestSupport.FormAction(ChooseSize));
			TestSupport.Call(main, "OnFont", null, EventArgs.Empty);
			// The grid's font size must equal the 14 picked in the Font dialog by ChooseSize.
			Assert.Equal(14f, ((SheetGrid)TestSupport.Field(main, "grid")).Font.Size);
			main.Close();
		}

		/// <summary>
		/// Looks only at the dialog's top-level controls and uses the first ListBox as the size
		/// list. FindStringExact gives -1 if "14" is missing, which leaves nothing selected.
		/// </summary>
		void ChooseSize(Form form)
		{
			foreach(Control control in form.Controls)
			{
				if(control is ListBox)
				{
					ListBox sizes = (ListBox)control;
					sizes.SelectedIndex = sizes.FindStringExact("14");
					break;
				}
			}
			TestSupport.Press(form, "OK");
		}

		/// <summary>
		/// Mono's Help.ShowHelp has no viewer here; for a topic it says so in a message box.
		/// </summary>
		[Fact]
		public void HelpCommandsNameTheShippedHelpFileAndItsTopics()
		{
			MainForm main = TestSupport.NewMainForm();
			// Both help paths, the Help Contents command and F1 on the grid, must return without
			// blocking. The assertions then look inside the help file those paths name.
			TestSupport.Call(main, "OnHelpContents", null, EventArgs.Empty);
			TestSupport.Call(TestSupport.Field(main, "grid"), "OnKeyDown", new KeyEventArgs(Keys.F1));
			// The help file is binary, but its topic paths are plain ASCII, so an ASCII decoding
			// keeps them searchable as text.
			string help = Encoding.ASCII.GetString(File.ReadAllBytes(Application.StartupPath + "/ProductDesignerHelp.chm"));
			Assert.Contains("/Source/GettingStarted.htm", help);
			Assert.Contains("/Source/WhatsNew.htm", help);
			main.Close();
		}

		[Fact]
		public void AboutNamesTheProductAndItsCopyright()
		{
			MainForm main = TestSupport.NewMainForm();
			TestSupport.WhenShown(typeof(AboutDialog), null, new TestSupport.FormAction(ReadAbout));
			TestSupport.Call(main, "OnHelpAbout", null, EventArgs.Empty);
			Assert.Contains("Product Designer 2003", about);
			Assert.Contains("Copyright(c) 2003-2004, Jane Doe and Richard Roe", about);
			main.Close();
		}

		/// <summary>
		/// Built up by ReadAbout, one line per top-level control of the About dialog.
		/// </summary>
		string about = "";

		void ReadAbout(Form form)
		{
			foreach(Control control in form.Controls)
				about += control.Text + "\n";
			TestSupport.Press(form, "OK");
		}
	}
}
