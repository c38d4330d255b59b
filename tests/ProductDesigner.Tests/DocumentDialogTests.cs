/*
 * Exercises the find and replace window, document protection, File > New from a template and the
 * quick start window on a fresh MainForm. The find and quick start windows stay open after their
 * menu handler returns, so the tests fetch them from Application.OpenForms and press their buttons
 * directly. Protection and New go through modal dialogs that TestSupport.WhenShown handlers
 * answer. Dispose, which xUnit calls after each test, marks the document saved and closes every
 * open form so no window carries over into the next test.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32;
using Requirements.Controls.Spreadsheet;
using Requirements.Forms;
using Xunit;

namespace Requirements.Tests
{
	/// <summary>
	/// Find and replace, document protection, New from a template and the quick start window.
	/// </summary>
	public class DocumentDialogTests : IDisposable
	{
		MainForm main;
		SheetGrid grid;
		bool messageShown = false;
		bool stayedOpen = false;
		bool listed = false;

		void Open()
		{
			main = TestSupport.NewMainForm();
			grid = (SheetGrid)TestSupport.Field(main, "grid");
		}

		public void Dispose()
		{
			TestSupport.SetField(main, "documentSaved", true);
			// The open forms are copied first because closing a form removes it from
			// Application.OpenForms while the loop walks it.
			foreach(Form form in new ArrayList(Application.OpenForms))
				form.Close();
		}

		static Form OpenForm(Type type)
		{
			// Returns the first open form of the given type, or null when none is open.
			foreach(Form form in Application.OpenForms)
			{
				if(type.IsInstanceOfType(form))
					return form;
			}
			return null;
		}

		void ExpectMessage()
		{
			TestSupport.WhenShown(typeof(Form), "Product Designer", new TestSupport.FormAction(PressOK));
		}

		void PressOK(Form box)
		{
			messageShown = true;
			TestSupport.Press(box, "OK");
		}

		Form FindForm(string method, string find, string replace)
		{
			// The menu handler is called with a null sender; it returns with the find window still
			// open, which is then found among the open forms.
			TestSupport.Call(main, method, null, EventArgs.Empty);
			Form form = OpenForm(typeof(FindReplaceForm));
			TestSupport.Child(form, "txtFind").Text = find;
			TestSupport.Child(form, "txtReplace").Text = replace;
			return form;
		}

		[Fact]
		public void FindNextWrapsRoundSkipsHiddenRowsAndSaysNotFound()
		{
			Open();
			grid[3,4].Value = "alpha one";
			// Row 4 is indented under row 3 and CollapseAll hides it, so its matching text must be
			// skipped.
			grid[4,4].Value = "alpha hidden";
			grid.SelectCell(grid[4,4]);
			main.IndentRequirement();
			main.CollapseAll();
			grid[5,7].Value = "alpha two";
			grid.SelectCell(grid[5,7]);
			// The search starts from row 5, the selected cell, so the first Find Next wraps round
			// to row 3, skips the hidden row 4, and the second lands back on row 5.
			Form form = FindForm("OnSearch", "alpha", "");
			// Opened for searching only, the window hides the replace box.
			Assert.False(TestSupport.Child(form, "txtReplace").Visible);
			TestSupport.Press(form, "Find Next");
			Assert.Equal(3, grid.CurrentCell.Row);
			TestSupport.Press(form, "Find Next");
			Assert.Equal(5, grid.CurrentCell.Row);

			// A text with no match shows a message and leaves the selection where it was.
			TestSupport.Child(form, "txtFind").Text = "omega";
			ExpectMessage();
			TestSupport.Press(form, "Find Next");
			Assert.True(messageShown);
			Assert.Equal(5, grid.CurrentCell.Row);
		}

		[Fact]
		public void ReplaceAndReplaceAllEditTheCellsAndLeaveTheDocumentUnsaved()
		{
			Open();
			grid[3,4].Value = "alpha one";
			grid[5,4].Value = "alpha two";
			grid[6,4].Value = "alpha three";
			grid.SelectCell(grid[3,4]);
			TestSupport.SetField(main, "documentSaved", true);
			Form form = FindForm("OnReplace", "alpha", "beta");
			// Replace changes only the selected row 3 and moves to the next match, row 5, which
			// keeps its text until Replace All; row 4 is empty and is passed over.
			TestSupport.Press(form, "Replace");
			Assert.Equal("beta one", grid[3,4].Value.ToString());
			Assert.Equal("alpha two", grid[5,4].Value.ToString());
			Assert.Equal(5, grid.CurrentCell.Row);
			// A single replacement clears the saved flag that was set just before.
			Assert.False((bool)TestSupport.Field(main, "documentSaved"));

			ExpectMessage();
			// Replace All edits the remaining matches in rows 5 and 6 and reports with a message
			// box.
			TestSupport.Press(form, "Replace All");
			Assert.True(messageShown);
			Assert.Equal("beta two", grid[5,4].Value.ToString());
			Assert.Equal("beta three", grid[6,4].Value.ToString());
		}

		void Lock(Form form)
		{
			TestSupport.Child(form, "txtPassword").Text = "secret";
			TestSupport.Press(form, "OK");
		}

		void WrongThenRight(Form form)
		{
			TestSupport.Child(form, "txtPassword").Text = "guess";
			TestSupport.Press(form, "OK");
			// After a wrong password, OK must leave the dialog visible with no DialogResult; a
			// message box is expected, then the right password is entered.
			stayedOpen = form.Visible && form.DialogResult == DialogResult.None;
			Lock(form);
		}

		[Fact]
		public void ProtectLocksWithAPasswordAndUnlocksOnlyWithIt()
		{
			Open();
			TestSupport.WhenShown(typeof(LockDocumentForm), null, new TestSupport.FormAction(Lock));
			TestSupport.Call(main, "OnProtectDocument", null, EventArgs.Empty);
			Assert.True((bool)TestSupport.Field(main, "documentLocked"));
			// Locking turns cell editing off (EditOptions.None) for the requirement cells.
			Assert.Equal(EditOptions.None, grid[2,4].TxtCellFormat);

			ExpectMessage();
			TestSupport.WhenShown(typeof(LockDocumentForm), null, new TestSupport.FormAction(WrongThenRight));
			// With the document already locked, the same command unlocks it and accepts only the
			// password set when locking; the cell format then returns to ParagraphBox.
			TestSupport.Call(main, "OnProtectDocument", null, EventArgs.Empty);
			Assert.True(messageShown);
			Assert.True(stayedOpen);
			Assert.False((bool)TestSupport.Field(main, "documentLocked"));
			Assert.Equal(EditOptions.ParagraphBox, grid[2,4].TxtCellFormat);
		}

		void ChooseBlank(Form form)
		{
			ListBox list = (ListBox)TestSupport.Child(form, "listTemplates");
			listed = list.Items.Contains("Blank Requirements");
			list.SelectedItem = "Blank Requirements";
			// When the template is not listed the dialog is cancelled, so the test does not hang
			// and the listed assert fails instead.
			TestSupport.Press(form, listed ? "OK" : "Cancel");
		}

		[Fact]
		public void NewOpensTheShippedBlankTemplate()
		{
			Open();
			grid[3,4].Value = "old requirement";
			Hashtable priorities = main.PriorityOptions;
			TestSupport.SetField(main, "documentSaved", true);
			TestSupport.WhenShown(typeof(TemplateSelectionForm), null, new TestSupport.FormAction(ChooseBlank));
			TestSupport.Call(main, "OnNew", null, EventArgs.Empty);
			Assert.True(listed);
			// New replaces the priority table with a new six-entry one, clears the old rows and
			// leaves the new document unsaved.
			Assert.NotSame(priorities, main.PriorityOptions);
			Assert.Equal(6, main.PriorityOptions.Count);
			Assert.Equal("", grid[3,4].Value.ToString());
			Assert.False((bool)TestSupport.Field(main, "documentSaved"));
		}

		[Fact]
		public void QuickStartCheckBoxWritesTheStartupSetting()
		{
			Open();
			TestSupport.Call(main, "OnShowQuickStart", null, EventArgs.Empty);
			// DoEvents lets the quick start window show before it is looked up.
			Application.DoEvents();
			Form form = OpenForm(typeof(QuickStartForm));
			CheckBox box = (CheckBox)TestSupport.Child(form, "chkShowAtStartup");
			Assert.True(box.Checked);
			box.Checked = false;
			// Unticking the box writes "False" to ShowQuickStart under the current user's settings
			// key; CreateSubKey opens the key if it already exists.
			RegistryKey settings = Registry.CurrentUser.CreateSubKey(@"Software\ProductDesigner\Settings");
			Assert.Equal("False", settings.GetValue("ShowQuickStart"));
		}
	}
}
