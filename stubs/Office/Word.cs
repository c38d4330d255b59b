// Stand-in for Microsoft Word automation (the Word interop namespace): keeps the document's
// text (a template file's text when one is given) and writes it on SaveAs as plain text,
// list paragraphs indented by a tab a list level.
using System;
using System.IO;
using System.Text;

namespace Word
{
	public enum WdFindWrap { wdFindContinue = 1 }
	public enum WdAlertLevel { wdAlertsNone = 0 }
	public enum WdListApplyTo { wdListApplyToThisPointForward = 2 }
	public enum WdDefaultListBehavior { wdWord9ListBehavior = 1 }
	public enum WdListGalleryType { wdOutlineNumberGallery = 3 }
	public enum WdSaveFormat { wdFormatDocument = 0 }
	public enum WdSaveOptions { wdDoNotSaveChanges = 0 }

	public class ApplicationClass
	{
		public bool Visible;
		public WdAlertLevel DisplayAlerts;
		public Documents Documents = new Documents();
		public ListGalleries ListGalleries = new ListGalleries();

		public Document ActiveDocument
		{
			get { return Documents.active; }
		}

		public Selection Selection
		{
			get { return Documents.active.selection; }
		}

		public void Quit(ref object saveChanges, ref object originalFormat, ref object routeDocument)
		{
		}
	}

	public class Documents
	{
		internal Document active;

		/// <summary>
		/// Reads the template path as a plain text file, unlike Word, which opens it as a Word
		/// template.
		/// </summary>
		public Document Add(ref object template, ref object newTemplate, ref object documentType, ref object visible)
		{
			active = new Document();
			if(template is string)
			{
				StreamReader reader = new StreamReader((string)template);
				active.selection.text.Append(reader.ReadToEnd());
				reader.Close();
			}
			return active;
		}
	}

	public class Document
	{
		internal Selection selection = new Selection();

		/// <summary>
		/// Writes the text as plain text and ignores fileFormat, unlike Word, which saves in the
		/// requested format.
		/// </summary>
		public void SaveAs(ref object fileName, ref object fileFormat, ref object lockComments, ref object password, ref object addToRecentFiles, ref object writePassword, ref object readOnlyRecommended, ref object embedTrueTypeFonts, ref object saveNativePictureFormat, ref object saveFormsData, ref object saveAsAOCELetter, ref object encoding, ref object insertLineBreaks, ref object allowSubstitutions, ref object lineEnding, ref object addBiDiMarks)
		{
			StreamWriter writer = new StreamWriter((string)fileName);
			writer.Write(selection.text.ToString());
			writer.Close();
		}
	}

	public class Selection
	{
		public Find Find;
		public Range Range;
		internal StringBuilder text = new StringBuilder();
		internal int position;
		internal int level;

		internal Selection()
		{
			Find = new Find(this);
			Range = new Range(this);
		}

		public void TypeText(string typed)
		{
			if(position == 0 || text[position - 1] == '\n')
				typed = new string('\t', level) + typed;
			Insert(typed);
		}

		public void TypeParagraph()
		{
			Insert(Environment.NewLine);
		}

		public void TypeBackspace()
		{
			int length = text.ToString(0, position).EndsWith(Environment.NewLine) ? Environment.NewLine.Length : 1;
			position -= length;
			text.Remove(position, length);
		}

		internal void Insert(string typed)
		{
			text.Insert(position, typed);
			position += typed.Length;
		}
	}

	public class Find
	{
		Selection selection;

		internal Find(Selection selection)
		{
			this.selection = selection;
		}

		public void ClearFormatting()
		{
		}

		/// <summary>
		/// Always replaces the first match found from the cursor onward, or else from the start,
		/// whatever replace and wrap say. Word only finds and selects when no replace is requested.
		/// </summary>
		public bool Execute(ref object findText, ref object matchCase, ref object matchWholeWord, ref object matchWildcards, ref object matchSoundsLike, ref object matchAllWordForms, ref object forward, ref object wrap, ref object format, ref object replaceWith, ref object replace, ref object matchKashida, ref object matchDiacritics, ref object matchAlefHamza, ref object matchControl)
		{
			string found = (string)findText;
			string replacement = replaceWith == null ? "" : (string)replaceWith;
			string text = selection.text.ToString();
			int index = text.IndexOf(found, selection.position, StringComparison.Ordinal);
			if(index < 0)
				index = text.IndexOf(found, StringComparison.Ordinal);
			if(index < 0)
				return false;
			selection.text.Remove(index, found.Length).Insert(index, replacement);
			selection.position = index + replacement.Length;
			return true;
		}
	}

	public class Range
	{
		public ListFormat ListFormat;

		internal Range(Selection selection)
		{
			ListFormat = new ListFormat(selection);
		}
	}

	public class ListFormat
	{
		Selection selection;

		internal ListFormat(Selection selection)
		{
			this.selection = selection;
		}

		/// <summary>
		/// Does nothing here, unlike Word, which numbers the paragraphs, so the saved text carries
		/// tab indents but no numbers.
		/// </summary>
		public void ApplyListTemplate(ListTemplate listTemplate, ref object continuePreviousList, ref object applyTo, ref object defaultListBehavior)
		{
		}

		public void ListIndent()
		{
			selection.level++;
		}

		public void ListOutdent()
		{
			if(selection.level > 0)
				selection.level--;
		}
	}

	public class ListGalleries
	{
		public ListGallery Item(WdListGalleryType index)
		{
			return new ListGallery();
		}
	}

	public class ListGallery
	{
		public ListTemplates ListTemplates = new ListTemplates();
	}

	public class ListTemplates
	{
		public ListTemplate Item(ref object index)
		{
			return new ListTemplate();
		}
	}

	public class ListTemplate
	{
	}
}
