/*
 * Exercises MainForm's private OnPrintPage handler in three ways: by printing to a preview
 * controller and counting pages, by driving the Page Setup, Print Preview and Print commands, and
 * by drawing one page into a bitmap and measuring where the ink ends. The fields main and
 * landscape are shared between each test and the callbacks that answer its dialogs. A dialog's
 * answer is registered with TestSupport.WhenShown before the call that opens it, because that call
 * blocks until the dialog closes.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Requirements.Controls.Spreadsheet;
using Requirements.Forms;
using Xunit;

namespace Requirements.Tests
{
	/// <summary>
	/// Printing through MainForm's own page handler; needs the printer stand-in
	/// (stubs/pdf-printer.sh start).
	/// </summary>
	public class PrintTests
	{
		/// <summary>
		/// The form under test, assigned at the start of each test and read by PreviewPages and
		/// LastInkedRow.
		/// </summary>
		MainForm main;
		/// <summary>
		/// Written by ReadPreview on the preview dialog's thread and read by the test once
		/// OnPrintPreview has returned.
		/// </summary>
		bool landscape;

		/// <summary>
		/// Runs a whole print of a new PrintDocument through a PreviewPrintController, so no output
		/// leaves the machine, and returns how many pages the handler produced.
		/// </summary>
		int PreviewPages()
		{
			PrintDocument document = new PrintDocument();
			PreviewPrintController controller = new PreviewPrintController();
			document.PrintController = controller;
			// The form's page handler is bound by name to this document, so the pagination state
			// kept in MainForm's own fields drives this print.
			document.PrintPage += (PrintPageEventHandler)Delegate.CreateDelegate(typeof(PrintPageEventHandler), main, "OnPrintPage");
			document.Print();
			return controller.GetPreviewPageInfo().Length;
		}

		[Fact]
		public void ALongOutlinePaginatesAndTheNextPrintStartsAfresh()
		{
			main = TestSupport.NewMainForm();
			SheetGrid grid = (SheetGrid)TestSupport.Field(main, "grid");
			// Fills 40 outline rows (2 through 41), each with a title in column 4 and a
			// description in column 10, which is enough to run past one page.
			for(int row=2; row<42; row++)
			{
				grid[row,4].Value = "Requirement " + row;
				grid[row,10].Value = "Description of requirement " + row;
			}
			int pages = PreviewPages();
			Assert.True(pages >= 2, "pages: " + pages);
			// After a print, the handler's state must be back at the first outline row (2) and
			// page 1; otherwise the next print would resume mid-outline.
			Assert.Equal(2, (int)TestSupport.Field(main, "printStartRow"));
			Assert.Equal(1, (int)TestSupport.Field(main, "printPageNumber"));
			// A second preview yielding the same page count shows that the reset takes effect.
			Assert.Equal(pages, PreviewPages());
			main.Close();
		}

		[Fact]
		public void PageSetupSettingsReachThePrintPreviewAndThePrint()
		{
			main = TestSupport.NewMainForm();
			TestSupport.WhenShown(typeof(Form), "Page Setup", new TestSupport.FormAction(ChooseLandscape));
			TestSupport.Call(main, "OnPageSetup", null, EventArgs.Empty);
			TestSupport.WhenShown(typeof(PrintPreviewDialog), null, new TestSupport.FormAction(ReadPreview));
			// The preview dialog's document must carry the orientation chosen in Page Setup, which
			// ReadPreview records.
			TestSupport.Call(main, "OnPrintPreview", null, EventArgs.Empty);
			Assert.True(landscape);
			// The print dialog is cancelled, so nothing prints; the check is only that the
			// printDocument field kept the landscape setting.
			TestSupport.WhenShown(typeof(Form), "Print", new TestSupport.FormAction(CancelPrint));
			((MenuItem)TestSupport.Field(main, "menuItemPrint")).PerformClick();
			Assert.True(((PrintDocument)TestSupport.Field(main, "printDocument")).DefaultPageSettings.Landscape);
			main.Close();
		}

		/// <summary>
		/// Prints the first page of a one-requirement outline into a bitmap and
		/// returns the lowest pixel row with ink: the Priority line's.
		/// </summary>
		int LastInkedRow(string description)
		{
			SheetGrid grid = (SheetGrid)TestSupport.Field(main, "grid");
			grid[2,4].Value = "Requirement";
			grid[2,10].Value = description;
			// Only the top 300 of the 1100 page rows are kept; ink the handler draws below that is
			// clipped. The margins of 100,100 and 650x900 sit inside an 850x1100 page.
			Bitmap page = new Bitmap(850, 300);
			Graphics graphics = Graphics.FromImage(page);
			graphics.Clear(Color.White);
			TestSupport.Call(main, "OnPrintPage", null, new PrintPageEventArgs(graphics, new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100), null));
			// Scans from the bottom row upward, so the first non-white pixel found is the lowest
			// inked row; 0 comes back if nothing in rows 1 and up was drawn.
			for(int y=page.Height - 1; y>0; y--)
			{
				for(int x=0; x<page.Width; x++)
				{
					if(page.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
						return y;
				}
			}
			return 0;
		}

		[Fact]
		public void AShortDescriptionIsPrintedOnItsOwnLine()
		{
			main = TestSupport.NewMainForm();
			int withoutDescription = LastInkedRow("");
			// A short description takes one extra 15-pixel line above the Priority line. If the
			// last ink without a description is at row 180, it must be at 195 with one.
			Assert.Equal(withoutDescription + 15, LastInkedRow("Short"));
			main.Close();
		}

		void CancelPrint(Form form)
		{
			TestSupport.Press(form, "Cancel");
		}

		void ChooseLandscape(Form form)
		{
			((RadioButton)FindByText(form, "Landscape")).Checked = true;
			TestSupport.Press(form, "OK");
		}

		void ReadPreview(Form form)
		{
			landscape = ((PrintPreviewDialog)form).Document.DefaultPageSettings.Landscape;
			form.Close();
		}

		/// <summary>
		/// Searches depth first and ignores '&amp;' mnemonic markers, so "&amp;Landscape" matches
		/// "Landscape".
		/// </summary>
		static Control FindByText(Control parent, string text)
		{
			foreach(Control control in parent.Controls)
			{
				if(control.Text.Replace("&", "") == text)
					return control;
				Control inner = FindByText(control, text);
				if(inner != null)
					return inner;
			}
			return null;
		}
	}
}
