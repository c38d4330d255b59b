/*
 * Drives the requirement details, project information and priority list dialogs of a fresh
 * MainForm and checks what each one writes back into the grid or the form's lists. Each test
 * registers a TestSupport.WhenShown handler before the call that opens the dialog, because that
 * call returns only after the handler has filled the dialog in and closed it. The handler stores
 * what the dialog first showed in fields that the test asserts afterwards. Row 2 is the
 * requirement under test, and its summary sits in column 4.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Requirements.Controls.Spreadsheet;
using Requirements.Forms;
using Xunit;

namespace Requirements.Tests
{
	/// <summary>
	/// Requirement details, project information and the lists behind the drop-downs.
	/// </summary>
	public class DetailsDialogTests
	{
		MainForm main;
		SheetGrid grid;
		string attachment;
		/// <summary>
		/// Set by Shown from inside a dialog handler and read by the test once the dialog has
		/// closed.
		/// </summary>
		string shownText = "";
		int shownTab = -1;
		bool messageShown = false;
		bool stayedOpen = false;

		void Open()
		{
			main = TestSupport.NewMainForm();
			grid = (SheetGrid)TestSupport.Field(main, "grid");
			grid[2,4].Value = "Log in";
		}

		void CloseMain()
		{
			// Every test edits the grid, so the private flag is set to saved before Close; the
			// form then closes with its document marked saved rather than edited.
			TestSupport.SetField(main, "documentSaved", true);
			main.Close();
		}

		static void Type(Form form, string name, string text)
		{
			TestSupport.Child(form, name).Text = text;
		}

		void ExpectMessage()
		{
			// Matches the next form titled "Product Designer" and presses its OK, so a message box
			// raised during a dialog neither blocks the test nor goes unnoticed.
			TestSupport.WhenShown(typeof(Form), "Product Designer", new TestSupport.FormAction(PressOK));
		}

		void PressOK(Form box)
		{
			messageShown = true;
			TestSupport.Press(box, "OK");
		}

		static TabControl Tabs(Form form)
		{
			return (TabControl)TestSupport.Child(form, "tabDetails");
		}

		void Shown(Form form)
		{
			shownText = TestSupport.Child(form, "txtSummary").Text;
			shownTab = Tabs(form).SelectedIndex;
		}

		[Fact]
		public void DetailsAreWrittenBackIntoTheRow()
		{
			Open();
			// The attachment is a three-byte temporary file; the test later expects the same bytes
			// back from the row's stored attachment contents, not just the file name.
			attachment = Path.GetTempFileName();
			File.WriteAllBytes(attachment, new byte[] { 1, 2, 3 });
			TestSupport.WhenShown(typeof(RequirementDetailsForm), null, new TestSupport.FormAction(EditDetails));
			// The 3 opens the dialog on tab index 3, which Shown records as shownTab.
			main.ShowRequirementDetails(grid[2,4], 3);

			Assert.Equal("Log in", shownText);
			Assert.Equal(3, shownTab);
			// Each field typed in EditDetails lands in its own column of row 2: description 10,
			// priority 5, source 6, effort 7, revenue 12, date entered 9, status 13 and approved
			// 14 as "True".
			Assert.Equal("Users log in", grid[2,4].Value.ToString());
			Assert.Equal("by password", grid[2,10].Value.ToString());
			Assert.Equal("3", grid[2,5].Value.ToString());
			Assert.Equal("Customer", grid[2,6].Value.ToString());
			Assert.Equal("2.5", grid[2,7].Value.ToString());
			Assert.Equal("100", grid[2,12].Value.ToString());
			Assert.Equal(new DateTime(2004, 3, 1).ToShortDateString(), grid[2,9].Value.ToString());
			Assert.Equal("Open", grid[2,13].Value.ToString());
			Assert.Equal("True", grid[2,14].Value.ToString());
			Assert.Equal(Path.GetFileName(attachment), main.GetRowAttachments(2)[0]);
			Assert.Equal(new byte[] { 1, 2, 3 }, (byte[])main.GetRowAttachmentContents(2)[0]);
			Assert.Equal("http://localhost/spec", main.GetRowLinks(2)[0]);
			// Column 3 of the row carries an image once the row has details such as the attachment
			// and link.
			Assert.NotNull(grid[2,3].MkImage);
			File.Delete(attachment);
			CloseMain();
		}

		void EditDetails(Form form)
		{
			Shown(form);
			Type(form, "txtSummary", "Users log in");
			Type(form, "txtDescription", "by password");
			((ComboBox)TestSupport.Child(form, "cboPriority")).SelectedItem = "3";
			((ComboBox)TestSupport.Child(form, "cboSource")).SelectedItem = "Customer";
			Type(form, "txtStatus", "Open");
			((CheckBox)TestSupport.Child(form, "chkApproved")).Checked = true;
			Type(form, "txtEffort", "2.5");
			Type(form, "txtRevenue", "100");
			((DateTimePicker)TestSupport.Child(form, "dtpDateEntered")).Value = new DateTime(2004, 3, 1);
			Type(form, "txtUrl", "http://localhost/spec");
			// The link typed in txtUrl is added with tab 4 selected and the attachment's Add... is
			// pressed with tab 3 selected; Add... opens a dialog titled "Open", so its handler is
			// registered first.
			Tabs(form).SelectedIndex = 4;
			TestSupport.Press(form, "Add");
			Tabs(form).SelectedIndex = 3;
			TestSupport.WhenShown(typeof(Form), "Open", new TestSupport.FormAction(ChooseFile));
			TestSupport.Press(form, "Add...");
			TestSupport.Press(form, "OK");
		}

		void ChooseFile(Form dialog)
		{
			// Every ComboBox in the file dialog gets the full path of the attachment before Open
			// is pressed.
			foreach(Control control in dialog.Controls)
			{
				if(control is ComboBox)
					control.Text = attachment;
			}
			TestSupport.Press(dialog, "Open");
		}

		[Fact]
		public void BadEffortIsRefusedAndCancelChangesNothing()
		{
			Open();
			// The dialog opens on tab 1 this time.
			TestSupport.WhenShown(typeof(RequirementDetailsForm), null, new TestSupport.FormAction(RefuseThenCancel));
			main.ShowRequirementDetails(grid[2,4], 1);

			Assert.Equal(1, shownTab);
			Assert.True(messageShown);
			Assert.True(stayedOpen);
			// Cancel leaves row 2 as it was: the summary, the empty effort column and the empty
			// link list show that nothing typed or added survived, not even the link added before
			// the refused OK.
			Assert.Equal("Log in", grid[2,4].Value.ToString());
			Assert.Equal("", grid[2,7].Value.ToString());
			Assert.Empty(main.GetRowLinks(2));
			CloseMain();
		}

		void RefuseThenCancel(Form form)
		{
			Shown(form);
			Type(form, "txtSummary", "changed");
			Type(form, "txtUrl", "http://localhost/x");
			Tabs(form).SelectedIndex = 4;
			TestSupport.Press(form, "Add");
			// An effort that is not a number makes OK show a message and leaves the dialog
			// visible, which stayedOpen records before Cancel closes it.
			Type(form, "txtEffort", "lots");
			ExpectMessage();
			TestSupport.Press(form, "OK");
			stayedOpen = form.Visible;
			TestSupport.Press(form, "Cancel");
		}

		[Fact]
		public void PriorityListEditReachesTheDropDowns()
		{
			Open();
			// The table is kept so the test can check that the dialog edits this same instance
			// rather than replacing it.
			Hashtable priorities = main.PriorityOptions;
			TestSupport.WhenShown(typeof(OptionsForm), "Priorities", new TestSupport.FormAction(EditPriorities));
			TestSupport.Call(main, "OnPriorities", null, EventArgs.Empty);

			Assert.True(messageShown);
			Assert.Same(priorities, main.PriorityOptions);
			// After the dialog the table has seven entries, with "6" and "Urgent" added and "5"
			// removed; the asserts expect the values 3, 6 and 7 for "3", "6" and "Urgent".
			Assert.Equal(3, main.PriorityOptions["3"]);
			Assert.Equal(6, main.PriorityOptions["6"]);
			Assert.Equal(7, main.PriorityOptions["Urgent"]);
			Assert.False(main.PriorityOptions.ContainsKey("5"));
			Assert.Equal(7, main.PriorityOptions.Count);
			// The priority column's drop-down items for row 2, read from a private field of the
			// cell, follow the edited list.
			ArrayList items = (ArrayList)TestSupport.Field(grid[2,5], "items");
			Assert.True(items.Contains("Urgent"));
			Assert.False(items.Contains("5"));
			CloseMain();
		}

		void EditPriorities(Form form)
		{
			Type(form, "txtEntry", "3");
			// A message box is expected somewhere during the edit; the test only checks that one
			// appeared.
			ExpectMessage();
			TestSupport.Press(form, "Add");
			Type(form, "txtEntry", "6");
			TestSupport.Press(form, "Add");
			Type(form, "txtEntry", "Urgent");
			TestSupport.Press(form, "Add");
			((ListBox)TestSupport.Child(form, "lstEntries")).SelectedItem = "5";
			TestSupport.Press(form, "Remove");
			TestSupport.Press(form, "OK");
		}

		[Fact]
		public void ProjectInformationChangesTheTitleRow()
		{
			Open();
			TestSupport.WhenShown(typeof(ProjectDetailsForm), null, new TestSupport.FormAction(EditProject));
			TestSupport.Call(main, "OnProjectInformation", null, EventArgs.Empty);

			Assert.Equal("My Project", shownText);
			// The title cell at row 0, column 1 combines the new project name with " - Ending:"
			// and the end date in short date form.
			Assert.Equal("Web Portal - Ending:" + new DateTime(2004, 6, 30).ToShortDateString(), grid[0,1].Value.ToString());
			CloseMain();
		}

		void EditProject(Form form)
		{
			shownText = TestSupport.Child(form, "txtProjectName").Text;
			Type(form, "txtProjectName", "Web Portal");
			((DateTimePicker)TestSupport.Child(form, "dtpEndDate")).Value = new DateTime(2004, 6, 30);
			TestSupport.Press(form, "OK");
		}
	}
}
