/*
 * Runs a desktop editor for lists of requirements, kept as rows in a SheetGrid whose fixed column
 * numbers carry the fields (4 summary, 5 priority, 6 source, 7 effort, 8 resource, 9 date entered,
 * 10 description, 13 status, 14 approval). Main checks registration, seeds the lookup tables and
 * three per-row side lists, then runs the form. The side lists are indexed by grid row, so every
 * insert or delete of a grid row must touch them at the same index. Documents are written and read
 * with BinaryFormatter as one fixed sequence of objects. Data leaves the form through printing,
 * which walks the grid or a sorted copy page by page using field state, and through exports driven
 * by Office automation.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;

using Requirements.Controls.Spreadsheet;
using Requirements.Controls.Spreadsheet.Models;
using Requirements.Controls.PopupWindow;
using Requirements.FileManager;
using Requirements.com.quabevia.www;


namespace Requirements.Forms
{
	/// <summary>
	/// Main window that owns both grids, the document-level fields and the side lists; nearly every
	/// handler reaches requirement data through grid[row, column] with the fixed column numbers
	/// above, so moving a column means changing every one of those indexes together.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		#region Variables
		/// <summary>
		/// Passed to AutoUpdateClient.IsUpdateAvailable and appended to the updates page address
		/// opened by OpenUpdatesPage.
		/// </summary>
		private const int ProductVersion = 1;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu menuApplication;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.MenuItem menuItemNew;
		private System.Windows.Forms.MenuItem menuItemOpen;
		private System.Windows.Forms.MenuItem menuItemClose;
		private System.Windows.Forms.MenuItem menuItemFileSep1;
		private System.Windows.Forms.MenuItem menuItemSave;
		private System.Windows.Forms.MenuItem menuItemSaveAs;
		private System.Windows.Forms.MenuItem menuItemSaveAsExcel;
		private System.Windows.Forms.MenuItem menuItemSaveAsMSProject;
		private System.Windows.Forms.MenuItem menuItemSaveAsWord;
		private System.Windows.Forms.MenuItem menuItemSaveAsWebPage;
		private System.Windows.Forms.MenuItem menuItemFileSep2;
		private System.Windows.Forms.MenuItem menuItemSendTo;
		private System.Windows.Forms.MenuItem menuItemMailRecipient;
		private System.Windows.Forms.MenuItem menuItemFileSep3;
		private System.Windows.Forms.MenuItem menuItemPageSetup;
		private System.Windows.Forms.MenuItem menuItemPrintPreview;
		private System.Windows.Forms.MenuItem menuItemPrint;
		private System.Windows.Forms.MenuItem menuItemFileSep4;
		private System.Windows.Forms.MenuItem menuItemRecentFiles;
		private System.Windows.Forms.MenuItem menuItemFile1;
		private System.Windows.Forms.MenuItem menuItemFile2;
		private System.Windows.Forms.MenuItem menuItemFile3;
		private System.Windows.Forms.MenuItem menuItemFile4;
		private System.Windows.Forms.MenuItem menuItemFileSep5;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.MenuItem menuItemEdit;
		private System.Windows.Forms.MenuItem menuItemUndo;
		private System.Windows.Forms.MenuItem menuItemEditSep1;
		private System.Windows.Forms.MenuItem menuItemCut;
		private System.Windows.Forms.MenuItem menuItemCopy;
		private System.Windows.Forms.MenuItem menuItemPaste;
		private System.Windows.Forms.MenuItem menuItemEditSep2;
		private System.Windows.Forms.MenuItem menuItemInsertRequirement;
		private System.Windows.Forms.MenuItem menuItemDeleteRequirement;
		private System.Windows.Forms.MenuItem menuItemEditSep3;
		private System.Windows.Forms.MenuItem menuItemLinkRequirements;
		private System.Windows.Forms.MenuItem menuItemUnlinkRequirements;
		private System.Windows.Forms.MenuItem menuItemEditSep4;
		private System.Windows.Forms.MenuItem menuItemSearch;
		private System.Windows.Forms.MenuItem menuItemReplace;
		private System.Windows.Forms.MenuItem menuItemView;
		private System.Windows.Forms.MenuItem menuItemViewRequirements;
		private System.Windows.Forms.MenuItem menuItemViewDiscussions;
		private System.Windows.Forms.MenuItem menuItemViewEstimations;
		private System.Windows.Forms.MenuItem menuItemViewPrioritizations;
		private System.Windows.Forms.MenuItem menuItemViewApprovals;
		private System.Windows.Forms.MenuItem menuItemViewReports;
		private System.Windows.Forms.MenuItem menuItemInsert;
		private System.Windows.Forms.MenuItem menuItemColumn;
		private System.Windows.Forms.MenuItem menuItemFormat;
		private System.Windows.Forms.MenuItem menuItemFont;
		private System.Windows.Forms.MenuItem menuItemTools;
		private System.Windows.Forms.MenuItem menuItemSpelling;
		private System.Windows.Forms.MenuItem menuItemToolsSep1;
		private System.Windows.Forms.MenuItem menuItemOptions;
		private System.Windows.Forms.MenuItem menuItemSetCategories;
		private System.Windows.Forms.MenuItem menuItemSetPriorities;
		private System.Windows.Forms.MenuItem menuItemSetAvailableResources;
		private System.Windows.Forms.MenuItem menuItemSetTypes;
		private System.Windows.Forms.MenuItem menuItemSetSources;
		private System.Windows.Forms.MenuItem menuItemToolsSep2;
		private System.Windows.Forms.MenuItem menuItemProtectDocument;
		private System.Windows.Forms.MenuItem menuItemProject;
		private System.Windows.Forms.MenuItem menuItemProjectInformation;
		private System.Windows.Forms.MenuItem menuItemRequirementInformation;
		private System.Windows.Forms.MenuItem menuItemRequirementNotes;
		private System.Windows.Forms.MenuItem menuItemCollaborate;
		private System.Windows.Forms.MenuItem menuItemPublish;
		private System.Windows.Forms.MenuItem menuWindow;
		private System.Windows.Forms.MenuItem menuNewWindow;
		private System.Windows.Forms.MenuItem menuItemArrangeAll;
		private System.Windows.Forms.MenuItem menuItemHide;
		private System.Windows.Forms.MenuItem menuItemUnhide;
		private System.Windows.Forms.MenuItem menuItemHelp;
		private System.Windows.Forms.MenuItem menuItemHelpContents;
		private System.Windows.Forms.MenuItem menuItemGettingStarted;
		private System.Windows.Forms.MenuItem menuWhatsNew;
		private System.Windows.Forms.MenuItem menuItemShowQuickStart;
		private System.Windows.Forms.MenuItem menuItemHelpSep1;
		private System.Windows.Forms.MenuItem menuItemRegister;
		private System.Windows.Forms.MenuItem menuItemFeedback;
		private System.Windows.Forms.MenuItem menuItemHelpSep2;
		private System.Windows.Forms.MenuItem menuItemCheckForUpdates;
		private System.Windows.Forms.MenuItem menuItemHelpSep3;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private System.Windows.Forms.OpenFileDialog openDialog;
		private System.Windows.Forms.SaveFileDialog saveDialog;
		private System.Windows.Forms.PrintDialog printDialog;
		private System.Windows.Forms.PrintPreviewDialog printPreviewDialog;
		private System.Windows.Forms.PageSetupDialog pageSetupDialog;
		private System.Windows.Forms.ImageList imagelistToolbar;
		private System.Windows.Forms.ToolBar toolbarRequirements;
		private System.Windows.Forms.ToolBarButton toolbarButtonSep1;
		private System.Windows.Forms.ToolBarButton toolbarButtonOutdent;
		private System.Windows.Forms.ToolBarButton toolbarButtonIndent;
		private System.Windows.Forms.ToolBarButton toolbarButtonUp;
		private System.Windows.Forms.ToolBarButton toolbarButtonDown;
		private System.Windows.Forms.ToolBarButton toolbarButtonExpandAll;
		private System.Windows.Forms.ToolBarButton toolbarButtonCollapseAll;
		private System.Windows.Forms.ToolBarButton toolbarButtonExpand;
		private System.Windows.Forms.ToolBarButton toolbarButtonCollapse;
		private System.Windows.Forms.ToolBarButton toolbarButtonSep2;
		private System.Windows.Forms.ToolBarButton toolbarButtonDetails;
		private System.Windows.Forms.ToolBarButton toolbarButtonNotes;
		private System.Windows.Forms.ToolBarButton toolbarButtonAttachment;
		private System.Windows.Forms.ToolBarButton toolbarButtonHyperlink;
		private System.Windows.Forms.ToolBarButton toolbarButtonSep3;
		private System.Windows.Forms.ToolBarButton toolbarButtonInsert;
		private System.Windows.Forms.ToolBarButton toolbarButtonDelete;
		private System.Windows.Forms.ToolBarButton toolbarButtonSep4;
		private System.Windows.Forms.ToolBarButton toolbarButtonLock;
		private System.Windows.Forms.ToolBarButton toolbarButtonSep5;
		private System.Windows.Forms.ToolBarButton toolbarButtonExportToWord;
		private System.Windows.Forms.ToolBarButton toolbarButtonExportToExcel;
		private System.Windows.Forms.ToolBarButton toolbarButtonExportToMSProject;
		private System.Windows.Forms.ToolBarButton toolbarButtonSpare;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.FontDialog fontDialog;
		private System.Windows.Forms.ToolBar toolbarDocuments;
		private System.Windows.Forms.ToolBarButton toolbarButtonDocSep1;
		private System.Windows.Forms.ToolBarButton toolbarButtonNewDoc;
		private System.Windows.Forms.ToolBarButton toolbarButtonOpenDoc;
		private System.Windows.Forms.ToolBarButton toolbarButtonSaveDoc;
		private System.Windows.Forms.ToolBarButton toolbarButtonDocSep2;
		private System.Windows.Forms.ToolBarButton toolbarButtonSearchDoc;
		private System.Windows.Forms.ToolBarButton toolbarButtonDocSep3;
		private System.Windows.Forms.ToolBarButton toolbarButtonPrintDoc;
		private System.Windows.Forms.ToolBarButton toolbarButtonPrintPreviewDoc;
		private System.Windows.Forms.ToolBarButton toolbarButtonSpellingDoc;
		private System.Windows.Forms.ToolBarButton toolbarButtonDocSep4;
		private System.Windows.Forms.ToolBarButton toolbarButtonCutDoc;
		private System.Windows.Forms.ToolBarButton toolbarButtonCopyDoc;
		private System.Windows.Forms.ToolBarButton toolbarButtonPasteDoc;
		private System.Windows.Forms.ToolBarButton toolbarButtonHelpDoc;
		/// <summary>
		/// Main sheet: row 0 holds the merged title cell, row 1 the column headers, and requirement
		/// rows start at 2, which is why most loops begin at row 2.
		/// </summary>
		private SheetGrid grid;
		private System.Windows.Forms.Button btnClearSort;
		/// <summary>
		/// Second sheet stacked at the same position as grid; OnSortColumn fills and shows it,
		/// OnClearSort hides it again, and OnPrintPage prints it instead of grid while it is
		/// visible.
		/// </summary>
		private SheetGrid gridSorted;
		private QuickStartForm quickStartForm;

		/// <summary>
		/// Path of the current document; an empty value makes OnSave go through OnSaveAs instead of
		/// overwriting a file.
		/// </summary>
		string		m_fileName		= "";
		string		projectTitle	= "My Project";
		string		description		= "";
		DateTime	startDate		= DateTime.Now;
		DateTime	endDate			= DateTime.Now;
		/// <summary>
		/// Replaced in InitializeComponent and again by each print or preview, which creates a
		/// fresh PrintDocument with pageSetting applied.
		/// </summary>
		PrintDocument printDocument = new PrintDocument();
		Font		theFont			= new Font("Arial",8);
		/// <summary>
		/// Cleared by tracked cell changes, key presses, double-clicks and template loads; checked
		/// by OnNew and onClosing before asking to save.
		/// </summary>
		bool		documentSaved	= true;
		/// <summary>
		/// First grid row of the next printed page; OnPrintPage moves it forward between pages and
		/// sets it back to 2 after the last page, so one job never starts where the previous one
		/// stopped.
		/// </summary>
		int			printStartRow	= 2;
		/// <summary>
		/// Shown in the page footer; advanced per page and reset to 1 with printStartRow.
		/// </summary>
		int			printPageNumber	= 1;
		/// <summary>
		/// Page settings chosen in OnPageSetup and copied into each new PrintDocument by OnPrint
		/// and OnPrintPreview.
		/// </summary>
		PageSettings pageSetting	= new PageSettings();
		/// <summary>
		/// Two header rows plus the 500 requirement rows that the side lists are seeded for; onLoad
		/// and each document reset size the grid to this.
		/// </summary>
		public int	RowCapacity		= 502;
		/// <summary>
		/// Keys become the drop-down choices in column 8; the table is saved with the document and
		/// replaced when a document is read.
		/// </summary>
		public Hashtable ResourceOptions	= new Hashtable();
		/// <summary>
		/// Keys become the column 5 choices; Main seeds "(None)" and "1" to "5".
		/// </summary>
		public Hashtable PriorityOptions	= new Hashtable();
		/// <summary>
		/// Edited through OnTypes and saved and loaded with the document like the other lookup
		/// tables.
		/// </summary>
		public Hashtable TypeOptions		= new Hashtable();
		/// <summary>
		/// Edited through OnCategories and saved and loaded with the document.
		/// </summary>
		public Hashtable CategoryOptions	= new Hashtable();
		/// <summary>
		/// Keys become the column 6 choices; Main maps every seeded key to 0, which Hashtable
		/// allows because only keys must be unique.
		/// </summary>
		public Hashtable SourceOptions		= new Hashtable();
		string		applicationTitle	= "Product Designer 2003";
		/// <summary>
		/// Per-row lists of attachment contents, indexed by grid row in step with RowAttachments
		/// and RowLinks.
		/// </summary>
		public ArrayList RowAttachmentContents	= new ArrayList(500);
		/// <summary>
		/// Per-row lists of attachment names; a row with any entry gets the attachment icon in
		/// column 3.
		/// </summary>
		public ArrayList RowAttachments		= new ArrayList(500);
		/// <summary>
		/// Per-row lists of web addresses given to and taken back from the details dialog.
		/// </summary>
		public ArrayList RowLinks			= new ArrayList(500);
		/// <summary>
		/// Recent document paths, newest first, mirrored into the registry values File1 to File4.
		/// </summary>
		ArrayList	recentFiles			= new ArrayList();
		/// <summary>
		/// Written at the end of each saved file; while true, LockDocument has switched the
		/// editable columns to no editing.
		/// </summary>
		bool		documentLocked		= false;
		/// <summary>
		/// Saved after documentLocked and handed to the lock dialog so it can compare or replace
		/// it.
		/// </summary>
		string		documentPassword	= "";
		/// <summary>
		/// One counter per indent level, used by OnPrintPage to build outline numbers such as
		/// "1.2"; onLoad fills ten zeros, so printing supports indent levels 0 to 9.
		/// </summary>
		ArrayList	outlineCounters		= new ArrayList(10);
		/// <summary>
		/// Static because Main sets it before the form exists; onLoad opens it once the grid has
		/// been built.
		/// </summary>
		static string commandLineFile	= "";
		#endregion

		/// <summary>
		/// Names for image list positions; the values match the ImageIndex numbers set on the
		/// toolbar buttons, e.g. Save = 9 for the save button and ExportExcel = 18 for the
		/// spreadsheet export button.
		/// </summary>
		public enum ToolbarImage : int
		{
			Outdent = 0,
			Indent = 1,
			Up = 2,
			Down = 3,
			Details = 4,
			Insert = 5,
			Delete = 6,
			New = 7,
			Open = 8,
			Save = 9,
			Search = 10,
			Print = 11,
			PrintPreview = 12,
			Spelling = 13,
			Cut = 14,
			Copy = 15,
			Paste = 16,
			ExportWord = 17,
			ExportExcel = 18,
		}

		#region Methods
		/// <summary>
		/// Entry point: the registration check runs first, and the form is run only when the check
		/// passes or the registration dialog returns OK; otherwise Main returns and the process
		/// ends without a main window.
		/// </summary>
		[STAThread]
		static void Main(string[] args) 
		{
			string parameter = "";
			bool validated = false;
			bool demo = false;

			// Visual styles must be enabled before any window is created, including the
			// registration dialog below.
			Application.EnableVisualStyles();
			Application.DoEvents();

			validated = RegistrationForm.CheckRegistration();
			// The form is built before the registration dialog, so InitializeComponent and
			// LoadRecentFiles run even when the process then exits.
			MainForm requirements = new MainForm();

			// An unregistered copy shows the registration dialog; closing it with OK lets the
			// program run as a demo.
			if(validated == false)
			{
				RegistrationForm registration = new RegistrationForm();
				if(registration.ShowDialog() == DialogResult.OK)
					demo = true;
			}

			if(validated == true || demo == true)
			{
				// Shown only for registered copies; onLoad calls CloseRegistrationForm once the
				// document is ready.
				if (validated == true)
					RegistrationForm.ShowRegistrationForm();

				// Hashtable.Add throws on a repeated key, so every seeded key here must stay
				// distinct within its table.
				requirements.PriorityOptions.Add("(None)", 0);
				requirements.PriorityOptions.Add("1", 1);
				requirements.PriorityOptions.Add("2", 2);
				requirements.PriorityOptions.Add("3", 3);
				requirements.PriorityOptions.Add("4", 4);
				requirements.PriorityOptions.Add("5", 5);

				requirements.TypeOptions.Add("Requirement", 0);
				requirements.TypeOptions.Add("Suggestion", 1);
				requirements.CategoryOptions.Add("(None)", 0);
				requirements.SourceOptions.Add("(None)", 0);
				requirements.SourceOptions.Add("Customer", 0);
				requirements.SourceOptions.Add("Internal Research", 0);
				requirements.SourceOptions.Add("Hired Research", 0);
				requirements.ResourceOptions.Add("(None)", 0);

				// ArrayList.Insert throws for an index past Count, and InitializeDocument inserts
				// into the side lists at rows 2 upward, so they need entries before the form
				// loads.
				for(int c=0; c<500; c++)
				{
					requirements.RowAttachmentContents.Add(new ArrayList());
					requirements.RowAttachments.Add(new ArrayList());
					requirements.RowLinks.Add(new ArrayList());
				}

				// Rejoins all arguments with single spaces so an unquoted path containing spaces
				// arrives as one path; for example the arguments "C:\My" and "Plan.prd" become
				// "C:\My Plan.prd".
				if(args.Length > 0 && args[0].Length > 0)
				{
					foreach(string arg in args)
					{
						parameter += arg;
						parameter += " ";
					}
					commandLineFile = parameter.Trim();
				}

				// Blocks until the main window closes; onLoad does the remaining start-up work.
				Application.Run(requirements);
			}
		}

		#region Constructor, Destructor
		/// <summary>
		/// LoadRecentFiles needs the recent-file menu items, so it must follow InitializeComponent.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();
			LoadRecentFiles();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds the menus, two toolbars sharing imagelistToolbar, the status bar and both
		/// 19-column grids at the same position with gridSorted hidden. Toolbar clicks are routed
		/// by each button's ToolTipText in OnRequirementsToolbarClick and OnDocumentsToolbarClick,
		/// so editing a tooltip string changes which command a button runs.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.menuApplication = new System.Windows.Forms.MainMenu();
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemNew = new System.Windows.Forms.MenuItem();
			this.menuItemOpen = new System.Windows.Forms.MenuItem();
			this.menuItemClose = new System.Windows.Forms.MenuItem();
			this.menuItemFileSep1 = new System.Windows.Forms.MenuItem();
			this.menuItemSave = new System.Windows.Forms.MenuItem();
			this.menuItemSaveAs = new System.Windows.Forms.MenuItem();
			this.menuItemSaveAsExcel = new System.Windows.Forms.MenuItem();
			this.menuItemSaveAsMSProject = new System.Windows.Forms.MenuItem();
			this.menuItemSaveAsWord = new System.Windows.Forms.MenuItem();
			this.menuItemSaveAsWebPage = new System.Windows.Forms.MenuItem();
			this.menuItemFileSep2 = new System.Windows.Forms.MenuItem();
			this.menuItemSendTo = new System.Windows.Forms.MenuItem();
			this.menuItemMailRecipient = new System.Windows.Forms.MenuItem();
			this.menuItemFileSep3 = new System.Windows.Forms.MenuItem();
			this.menuItemPageSetup = new System.Windows.Forms.MenuItem();
			this.menuItemPrintPreview = new System.Windows.Forms.MenuItem();
			this.menuItemPrint = new System.Windows.Forms.MenuItem();
			this.menuItemFileSep4 = new System.Windows.Forms.MenuItem();
			this.menuItemRecentFiles = new System.Windows.Forms.MenuItem();
			this.menuItemFile1 = new System.Windows.Forms.MenuItem();
			this.menuItemFile2 = new System.Windows.Forms.MenuItem();
			this.menuItemFile3 = new System.Windows.Forms.MenuItem();
			this.menuItemFile4 = new System.Windows.Forms.MenuItem();
			this.menuItemFileSep5 = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.menuItemEdit = new System.Windows.Forms.MenuItem();
			this.menuItemUndo = new System.Windows.Forms.MenuItem();
			this.menuItemEditSep1 = new System.Windows.Forms.MenuItem();
			this.menuItemCut = new System.Windows.Forms.MenuItem();
			this.menuItemCopy = new System.Windows.Forms.MenuItem();
			this.menuItemPaste = new System.Windows.Forms.MenuItem();
			this.menuItemEditSep2 = new System.Windows.Forms.MenuItem();
			this.menuItemInsertRequirement = new System.Windows.Forms.MenuItem();
			this.menuItemDeleteRequirement = new System.Windows.Forms.MenuItem();
			this.menuItemEditSep3 = new System.Windows.Forms.MenuItem();
			this.menuItemLinkRequirements = new System.Windows.Forms.MenuItem();
			this.menuItemUnlinkRequirements = new System.Windows.Forms.MenuItem();
			this.menuItemEditSep4 = new System.Windows.Forms.MenuItem();
			this.menuItemSearch = new System.Windows.Forms.MenuItem();
			this.menuItemReplace = new System.Windows.Forms.MenuItem();
			this.menuItemView = new System.Windows.Forms.MenuItem();
			this.menuItemViewRequirements = new System.Windows.Forms.MenuItem();
			this.menuItemViewDiscussions = new System.Windows.Forms.MenuItem();
			this.menuItemViewEstimations = new System.Windows.Forms.MenuItem();
			this.menuItemViewPrioritizations = new System.Windows.Forms.MenuItem();
			this.menuItemViewApprovals = new System.Windows.Forms.MenuItem();
			this.menuItemViewReports = new System.Windows.Forms.MenuItem();
			this.menuItemInsert = new System.Windows.Forms.MenuItem();
			this.menuItemColumn = new System.Windows.Forms.MenuItem();
			this.menuItemFormat = new System.Windows.Forms.MenuItem();
			this.menuItemFont = new System.Windows.Forms.MenuItem();
			this.menuItemTools = new System.Windows.Forms.MenuItem();
			this.menuItemSpelling = new System.Windows.Forms.MenuItem();
			this.menuItemToolsSep1 = new System.Windows.Forms.MenuItem();
			this.menuItemOptions = new System.Windows.Forms.MenuItem();
			this.menuItemSetCategories = new System.Windows.Forms.MenuItem();
			this.menuItemSetPriorities = new System.Windows.Forms.MenuItem();
			this.menuItemSetAvailableResources = new System.Windows.Forms.MenuItem();
			this.menuItemSetTypes = new System.Windows.Forms.MenuItem();
			this.menuItemSetSources = new System.Windows.Forms.MenuItem();
			this.menuItemToolsSep2 = new System.Windows.Forms.MenuItem();
			this.menuItemProtectDocument = new System.Windows.Forms.MenuItem();
			this.menuItemProject = new System.Windows.Forms.MenuItem();
			this.menuItemProjectInformation = new System.Windows.Forms.MenuItem();
			this.menuItemRequirementInformation = new System.Windows.Forms.MenuItem();
			this.menuItemRequirementNotes = new System.Windows.Forms.MenuItem();
			this.menuItemCollaborate = new System.Windows.Forms.MenuItem();
			this.menuItemPublish = new System.Windows.Forms.MenuItem();
			this.menuWindow = new System.Windows.Forms.MenuItem();
			this.menuNewWindow = new System.Windows.Forms.MenuItem();
			this.menuItemArrangeAll = new System.Windows.Forms.MenuItem();
			this.menuItemHide = new System.Windows.Forms.MenuItem();
			this.menuItemUnhide = new System.Windows.Forms.MenuItem();
			this.menuItemHelp = new System.Windows.Forms.MenuItem();
			this.menuItemHelpContents = new System.Windows.Forms.MenuItem();
			this.menuItemGettingStarted = new System.Windows.Forms.MenuItem();
			this.menuWhatsNew = new System.Windows.Forms.MenuItem();
			this.menuItemShowQuickStart = new System.Windows.Forms.MenuItem();
			this.menuItemHelpSep1 = new System.Windows.Forms.MenuItem();
			this.menuItemRegister = new System.Windows.Forms.MenuItem();
			this.menuItemFeedback = new System.Windows.Forms.MenuItem();
			this.menuItemHelpSep2 = new System.Windows.Forms.MenuItem();
			this.menuItemCheckForUpdates = new System.Windows.Forms.MenuItem();
			this.menuItemHelpSep3 = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.openDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveDialog = new System.Windows.Forms.SaveFileDialog();
			this.printDialog = new System.Windows.Forms.PrintDialog();
			this.printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
			this.pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
			this.printDocument = new System.Drawing.Printing.PrintDocument();
			this.imagelistToolbar = new System.Windows.Forms.ImageList(this.components);
			this.toolbarRequirements = new System.Windows.Forms.ToolBar();
			this.toolbarButtonSep1 = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonOutdent = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonIndent = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonUp = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonDown = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonExpandAll = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonCollapseAll = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonExpand = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonCollapse = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonSep2 = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonDetails = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonNotes = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonAttachment = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonHyperlink = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonSep3 = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonInsert = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonDelete = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonSep4 = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonLock = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonSep5 = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonExportToWord = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonExportToExcel = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonExportToMSProject = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonSpare = new System.Windows.Forms.ToolBarButton();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.fontDialog = new System.Windows.Forms.FontDialog();
			this.toolbarDocuments = new System.Windows.Forms.ToolBar();
			this.toolbarButtonDocSep1 = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonNewDoc = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonOpenDoc = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonSaveDoc = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonDocSep2 = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonSearchDoc = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonDocSep3 = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonPrintDoc = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonPrintPreviewDoc = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonSpellingDoc = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonDocSep4 = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonCutDoc = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonCopyDoc = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonPasteDoc = new System.Windows.Forms.ToolBarButton();
			this.toolbarButtonHelpDoc = new System.Windows.Forms.ToolBarButton();
			this.grid = new SheetGrid();
			this.btnClearSort = new System.Windows.Forms.Button();
			this.gridSorted = new SheetGrid();
			this.SuspendLayout();
			// 
			// menuApplication
			// 
			this.menuApplication.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.menuItemFile,
																							this.menuItemEdit,
																							this.menuItemView,
																							this.menuItemInsert,
																							this.menuItemFormat,
																							this.menuItemTools,
																							this.menuItemProject,
																							this.menuItemCollaborate,
																							this.menuWindow,
																							this.menuItemHelp});
			// 
			// menuItemFile
			// 
			this.menuItemFile.Index = 0;
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemNew,
																						 this.menuItemOpen,
																						 this.menuItemClose,
																						 this.menuItemFileSep1,
																						 this.menuItemSave,
																						 this.menuItemSaveAs,
																						 this.menuItemSaveAsExcel,
																						 this.menuItemSaveAsMSProject,
																						 this.menuItemSaveAsWord,
																						 this.menuItemSaveAsWebPage,
																						 this.menuItemFileSep2,
																						 this.menuItemSendTo,
																						 this.menuItemFileSep3,
																						 this.menuItemPageSetup,
																						 this.menuItemPrintPreview,
																						 this.menuItemPrint,
																						 this.menuItemFileSep4,
																						 this.menuItemRecentFiles,
																						 this.menuItemFileSep5,
																						 this.menuItemExit});
			this.menuItemFile.Text = "&File";
			// 
			// menuItemNew
			// 
			this.menuItemNew.Index = 0;
			this.menuItemNew.Text = "&New";
			this.menuItemNew.Click += new System.EventHandler(this.OnNew);
			// 
			// menuItemOpen
			// 
			this.menuItemOpen.Index = 1;
			this.menuItemOpen.Text = "&Open...";
			this.menuItemOpen.Click += new System.EventHandler(this.OnOpen);
			// 
			// menuItemClose
			// 
			this.menuItemClose.Index = 2;
			this.menuItemClose.Text = "&Close";
			this.menuItemClose.Click += new System.EventHandler(this.OnClose);
			// 
			// menuItemFileSep1
			// 
			this.menuItemFileSep1.Index = 3;
			this.menuItemFileSep1.Text = "-";
			// 
			// menuItemSave
			// 
			this.menuItemSave.Index = 4;
			this.menuItemSave.Text = "&Save";
			this.menuItemSave.Click += new System.EventHandler(this.OnSave);
			// 
			// menuItemSaveAs
			// 
			this.menuItemSaveAs.Index = 5;
			this.menuItemSaveAs.Text = "S&ave As...";
			this.menuItemSaveAs.Click += new System.EventHandler(this.OnSaveAs);
			// 
			// menuItemSaveAsExcel
			// 
			this.menuItemSaveAsExcel.Index = 6;
			this.menuItemSaveAsExcel.Text = "Save As &Excel Document...";
			this.menuItemSaveAsExcel.Click += new System.EventHandler(this.OnSaveAsToExcel);
			// 
			// menuItemSaveAsMSProject
			// 
			this.menuItemSaveAsMSProject.Index = 7;
			this.menuItemSaveAsMSProject.Text = "Save As Pro&ject File...";
			this.menuItemSaveAsMSProject.Click += new System.EventHandler(this.OnSaveAsToMSProject);
			// 
			// menuItemSaveAsWord
			// 
			this.menuItemSaveAsWord.Index = 8;
			this.menuItemSaveAsWord.Text = "Save As &Word Document...";
			this.menuItemSaveAsWord.Click += new System.EventHandler(this.OnSaveAsToWord);
			// 
			// menuItemSaveAsWebPage
			// 
			this.menuItemSaveAsWebPage.Index = 9;
			this.menuItemSaveAsWebPage.Text = "Save As We&b Page...";
			this.menuItemSaveAsWebPage.Visible = false;
			// 
			// menuItemFileSep2
			// 
			this.menuItemFileSep2.Index = 10;
			this.menuItemFileSep2.Text = "-";
			// 
			// menuItemSendTo
			// 
			this.menuItemSendTo.Index = 11;
			this.menuItemSendTo.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.menuItemMailRecipient});
			this.menuItemSendTo.Text = "Send To";
			this.menuItemSendTo.Visible = false;
			// 
			// menuItemMailRecipient
			// 
			this.menuItemMailRecipient.Index = 0;
			this.menuItemMailRecipient.Text = "Mail Recipient";
			this.menuItemMailRecipient.Click += new System.EventHandler(this.OnMailRecipient);
			// 
			// menuItemFileSep3
			// 
			this.menuItemFileSep3.Index = 12;
			this.menuItemFileSep3.Text = "-";
			this.menuItemFileSep3.Visible = false;
			// 
			// menuItemPageSetup
			// 
			this.menuItemPageSetup.Index = 13;
			this.menuItemPageSetup.Text = "Page Set&up";
			this.menuItemPageSetup.Click += new System.EventHandler(this.OnPageSetup);
			// 
			// menuItemPrintPreview
			// 
			this.menuItemPrintPreview.Index = 14;
			this.menuItemPrintPreview.Text = "Print Pre&view";
			this.menuItemPrintPreview.Click += new System.EventHandler(this.OnPrintPreview);
			// 
			// menuItemPrint
			// 
			this.menuItemPrint.Index = 15;
			this.menuItemPrint.Text = "&Print";
			this.menuItemPrint.Click += new System.EventHandler(this.OnPrint);
			// 
			// menuItemFileSep4
			// 
			this.menuItemFileSep4.Index = 16;
			this.menuItemFileSep4.Text = "-";
			// 
			// menuItemRecentFiles
			// 
			this.menuItemRecentFiles.Index = 17;
			this.menuItemRecentFiles.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								 this.menuItemFile1,
																								 this.menuItemFile2,
																								 this.menuItemFile3,
																								 this.menuItemFile4});
			this.menuItemRecentFiles.Text = "&Recent Files";
			// 
			// menuItemFile1
			// 
			this.menuItemFile1.Index = 0;
			this.menuItemFile1.Text = "File1";
			this.menuItemFile1.Visible = false;
			this.menuItemFile1.Click += new System.EventHandler(this.OnFile1);
			// 
			// menuItemFile2
			// 
			this.menuItemFile2.Index = 1;
			this.menuItemFile2.Text = "File2";
			this.menuItemFile2.Visible = false;
			this.menuItemFile2.Click += new System.EventHandler(this.OnFile2);
			// 
			// menuItemFile3
			// 
			this.menuItemFile3.Index = 2;
			this.menuItemFile3.Text = "File3";
			this.menuItemFile3.Visible = false;
			this.menuItemFile3.Click += new System.EventHandler(this.OnFile3);
			// 
			// menuItemFile4
			// 
			this.menuItemFile4.Index = 3;
			this.menuItemFile4.Text = "File4";
			this.menuItemFile4.Visible = false;
			this.menuItemFile4.Click += new System.EventHandler(this.OnFile4);
			// 
			// menuItemFileSep5
			// 
			this.menuItemFileSep5.Index = 18;
			this.menuItemFileSep5.Text = "-";
			// 
			// menuItemExit
			// 
			this.menuItemExit.Index = 19;
			this.menuItemExit.Text = "E&xit";
			this.menuItemExit.Click += new System.EventHandler(this.OnExit);
			// 
			// menuItemEdit
			// 
			this.menuItemEdit.Index = 1;
			this.menuItemEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemUndo,
																						 this.menuItemEditSep1,
																						 this.menuItemCut,
																						 this.menuItemCopy,
																						 this.menuItemPaste,
																						 this.menuItemEditSep2,
																						 this.menuItemInsertRequirement,
																						 this.menuItemDeleteRequirement,
																						 this.menuItemEditSep3,
																						 this.menuItemLinkRequirements,
																						 this.menuItemUnlinkRequirements,
																						 this.menuItemEditSep4,
																						 this.menuItemSearch,
																						 this.menuItemReplace});
			this.menuItemEdit.Text = "&Edit";
			// 
			// menuItemUndo
			// 
			this.menuItemUndo.Index = 0;
			this.menuItemUndo.Text = "Undo";
			this.menuItemUndo.Visible = false;
			// 
			// menuItemEditSep1
			// 
			this.menuItemEditSep1.Index = 1;
			this.menuItemEditSep1.Text = "-";
			this.menuItemEditSep1.Visible = false;
			// 
			// menuItemCut
			// 
			this.menuItemCut.Index = 2;
			this.menuItemCut.Text = "Cu&t";
			this.menuItemCut.Click += new System.EventHandler(this.OnCut);
			// 
			// menuItemCopy
			// 
			this.menuItemCopy.Index = 3;
			this.menuItemCopy.Text = "&Copy";
			this.menuItemCopy.Click += new System.EventHandler(this.OnCopy);
			// 
			// menuItemPaste
			// 
			this.menuItemPaste.Index = 4;
			this.menuItemPaste.Text = "&Paste";
			this.menuItemPaste.Click += new System.EventHandler(this.OnPaste);
			// 
			// menuItemEditSep2
			// 
			this.menuItemEditSep2.Index = 5;
			this.menuItemEditSep2.Text = "-";
			// 
			// menuItemInsertRequirement
			// 
			this.menuItemInsertRequirement.Index = 6;
			this.menuItemInsertRequirement.Text = "&Insert Requirement";
			this.menuItemInsertRequirement.Click += new System.EventHandler(this.OnInsertRequirement);
			// 
			// menuItemDeleteRequirement
			// 
			this.menuItemDeleteRequirement.Index = 7;
			this.menuItemDeleteRequirement.Text = "&Delete Requirement";
			this.menuItemDeleteRequirement.Click += new System.EventHandler(this.OnDeleteRequirement);
			// 
			// menuItemEditSep3
			// 
			this.menuItemEditSep3.Index = 8;
			this.menuItemEditSep3.Text = "-";
			// 
			// menuItemLinkRequirements
			// 
			this.menuItemLinkRequirements.Index = 9;
			this.menuItemLinkRequirements.Text = "Link Requirements";
			this.menuItemLinkRequirements.Visible = false;
			// 
			// menuItemUnlinkRequirements
			// 
			this.menuItemUnlinkRequirements.Index = 10;
			this.menuItemUnlinkRequirements.Text = "Unlink Requirements";
			this.menuItemUnlinkRequirements.Visible = false;
			// 
			// menuItemEditSep4
			// 
			this.menuItemEditSep4.Index = 11;
			this.menuItemEditSep4.Text = "-";
			this.menuItemEditSep4.Visible = false;
			// 
			// menuItemSearch
			// 
			this.menuItemSearch.Index = 12;
			this.menuItemSearch.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
			this.menuItemSearch.Text = "&Find...";
			this.menuItemSearch.Click += new System.EventHandler(this.OnSearch);
			// 
			// menuItemReplace
			// 
			this.menuItemReplace.Index = 13;
			this.menuItemReplace.Text = "&Replace...";
			this.menuItemReplace.Click += new System.EventHandler(this.OnReplace);
			// 
			// menuItemView
			// 
			this.menuItemView.Index = 2;
			this.menuItemView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemViewRequirements,
																						 this.menuItemViewDiscussions,
																						 this.menuItemViewEstimations,
																						 this.menuItemViewPrioritizations,
																						 this.menuItemViewApprovals,
																						 this.menuItemViewReports});
			this.menuItemView.Text = "View";
			this.menuItemView.Visible = false;
			// 
			// menuItemViewRequirements
			// 
			this.menuItemViewRequirements.Index = 0;
			this.menuItemViewRequirements.Text = "Requirements";
			// 
			// menuItemViewDiscussions
			// 
			this.menuItemViewDiscussions.Index = 1;
			this.menuItemViewDiscussions.Text = "Discussions";
			// 
			// menuItemViewEstimations
			// 
			this.menuItemViewEstimations.Index = 2;
			this.menuItemViewEstimations.Text = "Estimations";
			// 
			// menuItemViewPrioritizations
			// 
			this.menuItemViewPrioritizations.Index = 3;
			this.menuItemViewPrioritizations.Text = "Priortizations";
			// 
			// menuItemViewApprovals
			// 
			this.menuItemViewApprovals.Index = 4;
			this.menuItemViewApprovals.Text = "Approvals";
			// 
			// menuItemViewReports
			// 
			this.menuItemViewReports.Index = 5;
			this.menuItemViewReports.Text = "Reports";
			// 
			// menuItemInsert
			// 
			this.menuItemInsert.Index = 3;
			this.menuItemInsert.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						   this.menuItemColumn});
			this.menuItemInsert.Text = "Insert";
			this.menuItemInsert.Visible = false;
			// 
			// menuItemColumn
			// 
			this.menuItemColumn.Index = 0;
			this.menuItemColumn.Text = "Column";
			this.menuItemColumn.Visible = false;
			// 
			// menuItemFormat
			// 
			this.menuItemFormat.Index = 4;
			this.menuItemFormat.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						   this.menuItemFont});
			this.menuItemFormat.Text = "For&mat";
			// 
			// menuItemFont
			// 
			this.menuItemFont.Index = 0;
			this.menuItemFont.Text = "&Font...";
			this.menuItemFont.Click += new System.EventHandler(this.OnFont);
			// 
			// menuItemTools
			// 
			this.menuItemTools.Index = 5;
			this.menuItemTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemSpelling,
																						  this.menuItemToolsSep1,
																						  this.menuItemOptions,
																						  this.menuItemSetCategories,
																						  this.menuItemSetPriorities,
																						  this.menuItemSetAvailableResources,
																						  this.menuItemSetTypes,
																						  this.menuItemSetSources,
																						  this.menuItemToolsSep2,
																						  this.menuItemProtectDocument});
			this.menuItemTools.Text = "&Tools";
			// 
			// menuItemSpelling
			// 
			this.menuItemSpelling.Index = 0;
			this.menuItemSpelling.Text = "Spelling";
			this.menuItemSpelling.Visible = false;
			this.menuItemSpelling.Click += new System.EventHandler(this.OnSpelling);
			// 
			// menuItemToolsSep1
			// 
			this.menuItemToolsSep1.Index = 1;
			this.menuItemToolsSep1.Text = "-";
			this.menuItemToolsSep1.Visible = false;
			// 
			// menuItemOptions
			// 
			this.menuItemOptions.Index = 2;
			this.menuItemOptions.Text = "Options";
			this.menuItemOptions.Visible = false;
			this.menuItemOptions.Click += new System.EventHandler(this.OnOptions);
			// 
			// menuItemSetCategories
			// 
			this.menuItemSetCategories.Index = 3;
			this.menuItemSetCategories.Text = "Set &Categories...";
			this.menuItemSetCategories.Click += new System.EventHandler(this.OnCategories);
			// 
			// menuItemSetPriorities
			// 
			this.menuItemSetPriorities.Index = 4;
			this.menuItemSetPriorities.Text = "Set &Priorities...";
			this.menuItemSetPriorities.Click += new System.EventHandler(this.OnPriorities);
			// 
			// menuItemSetAvailableResources
			// 
			this.menuItemSetAvailableResources.Index = 5;
			this.menuItemSetAvailableResources.Text = "Set &Available Resources...";
			this.menuItemSetAvailableResources.Click += new System.EventHandler(this.OnAvailableResources);
			// 
			// menuItemSetTypes
			// 
			this.menuItemSetTypes.Index = 6;
			this.menuItemSetTypes.Text = "Set Requirement &Types...";
			this.menuItemSetTypes.Click += new System.EventHandler(this.OnTypes);
			// 
			// menuItemSetSources
			// 
			this.menuItemSetSources.Index = 7;
			this.menuItemSetSources.Text = "Set Requirement &Sources...";
			this.menuItemSetSources.Click += new System.EventHandler(this.OnSources);
			// 
			// menuItemToolsSep2
			// 
			this.menuItemToolsSep2.Index = 8;
			this.menuItemToolsSep2.Text = "-";
			// 
			// menuItemProtectDocument
			// 
			this.menuItemProtectDocument.Index = 9;
			this.menuItemProtectDocument.Text = "Protect Document...";
			this.menuItemProtectDocument.Click += new System.EventHandler(this.OnProtectDocument);
			// 
			// menuItemProject
			// 
			this.menuItemProject.Index = 6;
			this.menuItemProject.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.menuItemProjectInformation,
																							this.menuItemRequirementInformation,
																							this.menuItemRequirementNotes});
			this.menuItemProject.Text = "&Project";
			// 
			// menuItemProjectInformation
			// 
			this.menuItemProjectInformation.Index = 0;
			this.menuItemProjectInformation.Text = "&Project Information";
			this.menuItemProjectInformation.Click += new System.EventHandler(this.OnProjectInformation);
			// 
			// menuItemRequirementInformation
			// 
			this.menuItemRequirementInformation.Index = 1;
			this.menuItemRequirementInformation.Text = "&Requirement Information";
			this.menuItemRequirementInformation.Click += new System.EventHandler(this.OnRequirementInformation);
			// 
			// menuItemRequirementNotes
			// 
			this.menuItemRequirementNotes.Index = 2;
			this.menuItemRequirementNotes.Text = "Requirement Notes";
			this.menuItemRequirementNotes.Visible = false;
			// 
			// menuItemCollaborate
			// 
			this.menuItemCollaborate.Index = 7;
			this.menuItemCollaborate.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								this.menuItemPublish});
			this.menuItemCollaborate.Text = "Collaborate";
			this.menuItemCollaborate.Visible = false;
			// 
			// menuItemPublish
			// 
			this.menuItemPublish.Index = 0;
			this.menuItemPublish.Text = "Publish";
			// 
			// menuWindow
			// 
			this.menuWindow.Index = 8;
			this.menuWindow.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuNewWindow,
																					   this.menuItemArrangeAll,
																					   this.menuItemHide,
																					   this.menuItemUnhide});
			this.menuWindow.Text = "Window";
			this.menuWindow.Visible = false;
			// 
			// menuNewWindow
			// 
			this.menuNewWindow.Index = 0;
			this.menuNewWindow.Text = "New Window...";
			// 
			// menuItemArrangeAll
			// 
			this.menuItemArrangeAll.Index = 1;
			this.menuItemArrangeAll.Text = "Arrange All";
			// 
			// menuItemHide
			// 
			this.menuItemHide.Index = 2;
			this.menuItemHide.Text = "Hide";
			// 
			// menuItemUnhide
			// 
			this.menuItemUnhide.Index = 3;
			this.menuItemUnhide.Text = "Unhide";
			// 
			// menuItemHelp
			// 
			this.menuItemHelp.Index = 9;
			this.menuItemHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemHelpContents,
																						 this.menuItemGettingStarted,
																						 this.menuWhatsNew,
																						 this.menuItemShowQuickStart,
																						 this.menuItemHelpSep1,
																						 this.menuItemRegister,
																						 this.menuItemFeedback,
																						 this.menuItemHelpSep2,
																						 this.menuItemCheckForUpdates,
																						 this.menuItemHelpSep3,
																						 this.menuItemAbout});
			this.menuItemHelp.Text = "&Help";
			// 
			// menuItemHelpContents
			// 
			this.menuItemHelpContents.Index = 0;
			this.menuItemHelpContents.Text = "Help &Contents...";
			this.menuItemHelpContents.Click += new System.EventHandler(this.OnHelpContents);
			// 
			// menuItemGettingStarted
			// 
			this.menuItemGettingStarted.Index = 1;
			this.menuItemGettingStarted.Text = "&Getting Started...";
			this.menuItemGettingStarted.Click += new System.EventHandler(this.OnGettingStarted);
			// 
			// menuWhatsNew
			// 
			this.menuWhatsNew.Index = 2;
			this.menuWhatsNew.Text = "&What's New in this Release?";
			this.menuWhatsNew.Click += new System.EventHandler(this.OnWhatsNew);
			// 
			// menuItemShowQuickStart
			// 
			this.menuItemShowQuickStart.Index = 3;
			this.menuItemShowQuickStart.Text = "Show QuickStart on Startup...";
			this.menuItemShowQuickStart.Click += new System.EventHandler(this.OnShowQuickStart);
			// 
			// menuItemHelpSep1
			// 
			this.menuItemHelpSep1.Index = 4;
			this.menuItemHelpSep1.Text = "-";
			// 
			// menuItemRegister
			// 
			this.menuItemRegister.Index = 5;
			this.menuItemRegister.Text = "&Register Product Designer 2003...";
			this.menuItemRegister.Click += new System.EventHandler(this.OnRegister);
			// 
			// menuItemFeedback
			// 
			this.menuItemFeedback.Index = 6;
			this.menuItemFeedback.Text = "&Submit Product Feedback Online ...";
			this.menuItemFeedback.Click += new System.EventHandler(this.OnFeedback);
			// 
			// menuItemHelpSep2
			// 
			this.menuItemHelpSep2.Index = 7;
			this.menuItemHelpSep2.Text = "-";
			// 
			// menuItemCheckForUpdates
			// 
			this.menuItemCheckForUpdates.Index = 8;
			this.menuItemCheckForUpdates.Text = "Check for Product Updates...";
			this.menuItemCheckForUpdates.Visible = false;
			this.menuItemCheckForUpdates.Click += new System.EventHandler(this.OnCheckForUpdates);
			// 
			// menuItemHelpSep3
			// 
			this.menuItemHelpSep3.Index = 9;
			this.menuItemHelpSep3.Text = "-";
			this.menuItemHelpSep3.Visible = false;
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Index = 10;
			this.menuItemAbout.Text = "&About Product Designer 2003";
			this.menuItemAbout.Click += new System.EventHandler(this.OnHelpAbout);
			// 
			// printPreviewDialog
			// 
			this.printPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.printPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.printPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
			this.printPreviewDialog.Enabled = true;
			this.printPreviewDialog.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog.Icon")));
			this.printPreviewDialog.Location = new System.Drawing.Point(471, 17);
			this.printPreviewDialog.MinimumSize = new System.Drawing.Size(375, 250);
			this.printPreviewDialog.Name = "printPreviewDialog";
			this.printPreviewDialog.TransparencyKey = System.Drawing.Color.Empty;
			this.printPreviewDialog.Visible = false;
			// 
			// printDocument
			// 
			this.printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.OnPrintPage);
			// 
			// imagelistToolbar
			// 
			this.imagelistToolbar.ImageSize = new System.Drawing.Size(16, 16);
			this.imagelistToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagelistToolbar.ImageStream")));
			this.imagelistToolbar.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// toolbarRequirements
			// 
			this.toolbarRequirements.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolbarRequirements.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																								   this.toolbarButtonSep1,
																								   this.toolbarButtonOutdent,
																								   this.toolbarButtonIndent,
																								   this.toolbarButtonUp,
																								   this.toolbarButtonDown,
																								   this.toolbarButtonExpandAll,
																								   this.toolbarButtonCollapseAll,
																								   this.toolbarButtonExpand,
																								   this.toolbarButtonCollapse,
																								   this.toolbarButtonSep2,
																								   this.toolbarButtonDetails,
																								   this.toolbarButtonNotes,
																								   this.toolbarButtonAttachment,
																								   this.toolbarButtonHyperlink,
																								   this.toolbarButtonSep3,
																								   this.toolbarButtonInsert,
																								   this.toolbarButtonDelete,
																								   this.toolbarButtonSep4,
																								   this.toolbarButtonLock,
																								   this.toolbarButtonSep5,
																								   this.toolbarButtonExportToWord,
																								   this.toolbarButtonExportToExcel,
																								   this.toolbarButtonExportToMSProject,
																								   this.toolbarButtonSpare});
			this.toolbarRequirements.DropDownArrows = true;
			this.toolbarRequirements.ImageList = this.imagelistToolbar;
			this.toolbarRequirements.Location = new System.Drawing.Point(0, 28);
			this.toolbarRequirements.Name = "toolbarRequirements";
			this.toolbarRequirements.ShowToolTips = true;
			this.toolbarRequirements.Size = new System.Drawing.Size(632, 28);
			this.toolbarRequirements.TabIndex = 1;
			this.toolbarRequirements.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.OnRequirementsToolbarClick);
			// 
			// toolbarButtonSep1
			// 
			this.toolbarButtonSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolbarButtonOutdent
			// 
			this.toolbarButtonOutdent.ImageIndex = 0;
			this.toolbarButtonOutdent.ToolTipText = "Outdent";
			// 
			// toolbarButtonIndent
			// 
			this.toolbarButtonIndent.ImageIndex = 1;
			this.toolbarButtonIndent.ToolTipText = "Indent";
			// 
			// toolbarButtonUp
			// 
			this.toolbarButtonUp.ImageIndex = 2;
			this.toolbarButtonUp.ToolTipText = "Up";
			this.toolbarButtonUp.Visible = false;
			// 
			// toolbarButtonDown
			// 
			this.toolbarButtonDown.ImageIndex = 3;
			this.toolbarButtonDown.ToolTipText = "Down";
			this.toolbarButtonDown.Visible = false;
			// 
			// toolbarButtonExpandAll
			// 
			this.toolbarButtonExpandAll.ImageIndex = 25;
			this.toolbarButtonExpandAll.ToolTipText = "Expand All";
			// 
			// toolbarButtonCollapseAll
			// 
			this.toolbarButtonCollapseAll.ImageIndex = 23;
			this.toolbarButtonCollapseAll.ToolTipText = "Collapse All";
			// 
			// toolbarButtonExpand
			// 
			this.toolbarButtonExpand.ImageIndex = 24;
			this.toolbarButtonExpand.ToolTipText = "Expand";
			// 
			// toolbarButtonCollapse
			// 
			this.toolbarButtonCollapse.ImageIndex = 22;
			this.toolbarButtonCollapse.ToolTipText = "Collapse";
			// 
			// toolbarButtonSep2
			// 
			this.toolbarButtonSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolbarButtonDetails
			// 
			this.toolbarButtonDetails.ImageIndex = 4;
			this.toolbarButtonDetails.ToolTipText = "Details";
			// 
			// toolbarButtonNotes
			// 
			this.toolbarButtonNotes.ImageIndex = 21;
			this.toolbarButtonNotes.ToolTipText = "Requirement Notes";
			// 
			// toolbarButtonAttachment
			// 
			this.toolbarButtonAttachment.ImageIndex = 26;
			this.toolbarButtonAttachment.ToolTipText = "File Attachments";
			// 
			// toolbarButtonHyperlink
			// 
			this.toolbarButtonHyperlink.ImageIndex = 27;
			this.toolbarButtonHyperlink.ToolTipText = "Web Hyperlinks";
			// 
			// toolbarButtonSep3
			// 
			this.toolbarButtonSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolbarButtonInsert
			// 
			this.toolbarButtonInsert.ImageIndex = 5;
			this.toolbarButtonInsert.ToolTipText = "Insert";
			// 
			// toolbarButtonDelete
			// 
			this.toolbarButtonDelete.ImageIndex = 6;
			this.toolbarButtonDelete.ToolTipText = "Delete";
			// 
			// toolbarButtonSep4
			// 
			this.toolbarButtonSep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolbarButtonLock
			// 
			this.toolbarButtonLock.ImageIndex = 28;
			this.toolbarButtonLock.ToolTipText = "Lock Document";
			// 
			// toolbarButtonSep5
			// 
			this.toolbarButtonSep5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolbarButtonExportToWord
			// 
			this.toolbarButtonExportToWord.ImageIndex = 17;
			this.toolbarButtonExportToWord.ToolTipText = "Export to Microsoft Word";
			// 
			// toolbarButtonExportToExcel
			// 
			this.toolbarButtonExportToExcel.ImageIndex = 18;
			this.toolbarButtonExportToExcel.ToolTipText = "Export to Microsoft Excel";
			// 
			// toolbarButtonExportToMSProject
			// 
			this.toolbarButtonExportToMSProject.ImageIndex = 19;
			this.toolbarButtonExportToMSProject.ToolTipText = "Export to Microsoft Project";
			// 
			// toolbarButtonSpare
			// 
			this.toolbarButtonSpare.Visible = false;
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 403);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Size = new System.Drawing.Size(632, 22);
			this.statusBar1.TabIndex = 3;
			// 
			// toolbarDocuments
			// 
			this.toolbarDocuments.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolbarDocuments.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																								this.toolbarButtonDocSep1,
																								this.toolbarButtonNewDoc,
																								this.toolbarButtonOpenDoc,
																								this.toolbarButtonSaveDoc,
																								this.toolbarButtonDocSep2,
																								this.toolbarButtonSearchDoc,
																								this.toolbarButtonDocSep3,
																								this.toolbarButtonPrintDoc,
																								this.toolbarButtonPrintPreviewDoc,
																								this.toolbarButtonSpellingDoc,
																								this.toolbarButtonDocSep4,
																								this.toolbarButtonCutDoc,
																								this.toolbarButtonCopyDoc,
																								this.toolbarButtonPasteDoc,
																								this.toolbarButtonHelpDoc});
			this.toolbarDocuments.DropDownArrows = true;
			this.toolbarDocuments.ImageList = this.imagelistToolbar;
			this.toolbarDocuments.Location = new System.Drawing.Point(0, 0);
			this.toolbarDocuments.Name = "toolbarDocuments";
			this.toolbarDocuments.ShowToolTips = true;
			this.toolbarDocuments.Size = new System.Drawing.Size(632, 28);
			this.toolbarDocuments.TabIndex = 0;
			this.toolbarDocuments.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.OnDocumentsToolbarClick);
			// 
			// toolbarButtonDocSep1
			// 
			this.toolbarButtonDocSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolbarButtonNewDoc
			// 
			this.toolbarButtonNewDoc.ImageIndex = 7;
			this.toolbarButtonNewDoc.ToolTipText = "New";
			// 
			// toolbarButtonOpenDoc
			// 
			this.toolbarButtonOpenDoc.ImageIndex = 8;
			this.toolbarButtonOpenDoc.ToolTipText = "Open";
			// 
			// toolbarButtonSaveDoc
			// 
			this.toolbarButtonSaveDoc.ImageIndex = 9;
			this.toolbarButtonSaveDoc.ToolTipText = "Save";
			// 
			// toolbarButtonDocSep2
			// 
			this.toolbarButtonDocSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolbarButtonSearchDoc
			// 
			this.toolbarButtonSearchDoc.ImageIndex = 10;
			this.toolbarButtonSearchDoc.ToolTipText = "Search";
			// 
			// toolbarButtonDocSep3
			// 
			this.toolbarButtonDocSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolbarButtonPrintDoc
			// 
			this.toolbarButtonPrintDoc.ImageIndex = 11;
			this.toolbarButtonPrintDoc.ToolTipText = "Print";
			// 
			// toolbarButtonPrintPreviewDoc
			// 
			this.toolbarButtonPrintPreviewDoc.ImageIndex = 12;
			this.toolbarButtonPrintPreviewDoc.ToolTipText = "Print Preview";
			// 
			// toolbarButtonSpellingDoc
			// 
			this.toolbarButtonSpellingDoc.ImageIndex = 13;
			this.toolbarButtonSpellingDoc.ToolTipText = "Spelling";
			this.toolbarButtonSpellingDoc.Visible = false;
			// 
			// toolbarButtonDocSep4
			// 
			this.toolbarButtonDocSep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolbarButtonCutDoc
			// 
			this.toolbarButtonCutDoc.ImageIndex = 14;
			this.toolbarButtonCutDoc.ToolTipText = "Cut";
			// 
			// toolbarButtonCopyDoc
			// 
			this.toolbarButtonCopyDoc.ImageIndex = 15;
			this.toolbarButtonCopyDoc.ToolTipText = "Copy";
			// 
			// toolbarButtonPasteDoc
			// 
			this.toolbarButtonPasteDoc.ImageIndex = 16;
			this.toolbarButtonPasteDoc.ToolTipText = "Paste";
			// 
			// toolbarButtonHelpDoc
			// 
			this.toolbarButtonHelpDoc.ImageIndex = 20;
			this.toolbarButtonHelpDoc.ToolTipText = "Help";
			// 
			// grid
			// 
			this.grid.MinColWidth = 10;
			this.grid.MinRowHeight = 10;
			this.grid.AllowMultiSelect = false;
			this.grid.BackColor = System.Drawing.Color.White;
			this.grid.CellCursor = System.Windows.Forms.Cursors.Default;
			this.grid.FixedRowColText = "";
			this.grid.ColCount = 19;
			this.grid.CustomScrollArea = new System.Drawing.Size(950, 10040);
			this.grid.CustomScrollPosition = new System.Drawing.Point(0, 0);
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.ShowGridLines = true;
			this.grid.AllowColumnResize = true;
			this.grid.FreezeCol = 2;
			this.grid.FreezeRow = 2;
			this.grid.CellAlignment = AlignmentFlags.All;
			this.grid.StartRange = new System.Drawing.Point(0, 0);
			this.grid.Location = new System.Drawing.Point(0, 56);
			this.grid.Name = "grid";
			this.grid.Redraw = true;
			this.grid.RowCount = 502;
			this.grid.Size = new System.Drawing.Size(632, 347);
			this.grid.TabIndex = 4;
			this.grid.DoubleBuffer = true;
			this.grid.GridControlKeyPressEvent += new System.Windows.Forms.KeyEventHandler(this.OnKeyPress);
			// 
			// btnClearSort
			// 
			this.btnClearSort.Enabled = false;
			this.btnClearSort.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnClearSort.Location = new System.Drawing.Point(416, 32);
			this.btnClearSort.Name = "btnClearSort";
			this.btnClearSort.Size = new System.Drawing.Size(65, 20);
			this.btnClearSort.TabIndex = 5;
			this.btnClearSort.Text = "Clear Sort";
			this.btnClearSort.Click += new System.EventHandler(this.OnClearSort);
			// 
			// gridSorted
			// 
			this.gridSorted.MinColWidth = 10;
			this.gridSorted.MinRowHeight = 10;
			this.gridSorted.AllowMultiSelect = false;
			this.gridSorted.BackColor = System.Drawing.Color.White;
			this.gridSorted.CellCursor = System.Windows.Forms.Cursors.Default;
			this.gridSorted.FixedRowColText = "";
			this.gridSorted.ColCount = 19;
			this.gridSorted.CustomScrollArea = new System.Drawing.Size(950, 10040);
			this.gridSorted.CustomScrollPosition = new System.Drawing.Point(0, 0);
			this.gridSorted.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridSorted.ShowGridLines = true;
			this.gridSorted.AllowColumnResize = true;
			this.gridSorted.FreezeCol = 2;
			this.gridSorted.FreezeRow = 2;
			this.gridSorted.CellAlignment = AlignmentFlags.All;
			this.gridSorted.StartRange = new System.Drawing.Point(0, 0);
			this.gridSorted.Location = new System.Drawing.Point(0, 56);
			this.gridSorted.Name = "gridSorted";
			this.gridSorted.Redraw = true;
			this.gridSorted.RowCount = 502;
			this.gridSorted.Size = new System.Drawing.Size(632, 347);
			this.gridSorted.TabIndex = 6;
			this.gridSorted.DoubleBuffer = true;
			this.gridSorted.Visible = false;
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(632, 425);
			this.Controls.Add(this.gridSorted);
			this.Controls.Add(this.btnClearSort);
			this.Controls.Add(this.grid);
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.toolbarRequirements);
			this.Controls.Add(this.toolbarDocuments);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.menuApplication;
			this.Name = "FormApplication";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Product Designer 2003";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.onClosing);
			this.Load += new System.EventHandler(this.onLoad);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Copies one row's fields from their fixed columns into RequirementDetailsForm, shows it
		/// modally and, on OK, writes every field back to the same columns and side lists. Only
		/// cell.Row is read, so any cell of the row selects it. A parse failure or other exception
		/// skips the dialog and write-back and is only written to the event log.
		/// </summary>
		public void ShowRequirementDetails(SpreadsheetCell cell, int selectedTab)
		{
			RequirementDetailsForm details;
			EventLog eventLog;
			try
			{
				// No current cell means nothing is selected; the method returns without a dialog.
				if(cell == null)
					return;

				int row = cell.Row;
				details = new RequirementDetailsForm();
				// Passes the form's lookup tables so the dialog offers the same choices as the
				// grid drop-downs.
				details.SetLookupTables(ref ResourceOptions, ref PriorityOptions, ref TypeOptions, ref CategoryOptions, ref SourceOptions);
				details.Summary		= grid[row,4].Value.ToString();
				details.Description	= grid[row,10].Value.ToString();
				details.Priority	= grid[row,5].Value.ToString();
				details.Source		= grid[row,6].Value.ToString();
				details.Status		= grid[row,13].Value.ToString();

				// An empty approval cell means not approved; any other text goes through
				// bool.Parse, so only "True" or "False" in any letter case is accepted and other
				// text ends in the catch block.
				if(grid[row,14].Value.ToString() == null || grid[row,14].Value.ToString().Length == 0)
					details.Approved = false;
				else
					details.Approved = bool.Parse(grid[row,14].Value.ToString());

				// Empty effort becomes 0; otherwise the text is parsed as a float under the
				// current culture, e.g. "2.5" gives 2.5.
				if(grid[row,7].Value.ToString().Length > 0)
					details.Effort = float.Parse(grid[row,7].Value.ToString());
				else
					details.Effort = 0f;

				if(grid[row,12].Value.ToString().Length > 0)
					details.Revenue = float.Parse(grid[row,12].Value.ToString());
				else
					details.Revenue = 0f;

				// An empty date cell defaults to the current time rather than failing the parse.
				if(grid[row,9].Value.ToString().Length > 0)
					details.DateEntered = DateTime.Parse(grid[row,9].Value.ToString());
				else
					details.DateEntered = DateTime.Now;

				// The getters return the stored ArrayList itself, not a copy, unless the slot is
				// null, in which case a new empty list is handed over.
				details.AttachmentNames		= GetRowAttachments(row);
				details.AttachmentContents	= GetRowAttachmentContents(row);
				details.WebReferenceUrls	= GetRowLinks(row);
				// Lets the dialog know the document is protected.
				details.IsLocked			= documentLocked;
				// Opens the dialog on the requested tab; callers pass 0 for details, 2 for notes,
				// 3 for attachments and 4 for hyperlinks.
				details.SelectedTab			= selectedTab;

				// Effort and revenue go back as floats, the date as a short date string and
				// approval as a bool, which is the form SaveDocument later reads with ToString and
				// parses again.
				if(details.ShowDialog() == DialogResult.OK)
				{
					grid[row,4].Value	= details.Summary;
					grid[row,10].Value	= details.Description;
					grid[row,5].Value	= details.Priority;
					grid[row,6].Value	= details.Source;
					grid[row,7].Value	= details.Effort;
					grid[row,12].Value	= details.Revenue;
					grid[row,9].Value	= details.DateEntered.ToShortDateString();
					grid[row,13].Value	= details.Status;
					grid[row,14].Value	= details.Approved;

					// Column 3 shows the attachment image, loaded from the Images folder under the
					// start-up path, only while the row has at least one attachment name.
					if(details.AttachmentNames.Count > 0)
						grid[row,3].MkImage = Image.FromFile(Application.StartupPath + "/Images/img_attachment.gif");
					else
						grid[row,3].MkImage = null;

					SetRowAttachments(row, details.AttachmentNames);
					SetRowAttachmentContents(row, details.AttachmentContents);
					SetRowLinks(row, details.WebReferenceUrls);
				}
			}
			catch(Exception exception)
			{
				// Errors are recorded in the system event log under the application's source name
				// and are not shown to the user.
				eventLog = new EventLog();
				eventLog.Source = "Product Designer 2003";
				eventLog.WriteEntry(exception.Message, EventLogEntryType.Error, 0);
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Start-up sequence: take the grid's font, size and format the grid, open a file given on
		/// the command line, close the registration window, maybe show QuickStart, prepare outline
		/// counters and check for updates.
		/// </summary>
		private void onLoad(object sender, System.EventArgs e)
		{
			RegistryKey registryKey;

			// Keeps theFont in step with the grid so the font dialog starts from the current font
			// and InitializeDocument reapplies it.
			theFont			= grid.Font;
			grid.RowCount	= RowCapacity;
			// Must run before OpenDocument and before any handler reads cells, since it creates
			// every requirement row's cells.
			InitializeDocument(ref grid);

			if(commandLineFile.Length > 0)
			{
				// OpenDocument reports its own failures; the name is stored afterwards so a later
				// Save writes back to the same path.
				OpenDocument(commandLineFile);
				m_fileName = commandLineFile;
			}

			RegistrationForm.CloseRegistrationForm();

			// CreateSubKey opens the settings key or creates it on first run; QuickStart shows
			// when the value is missing or exactly "True".
			registryKey = Registry.CurrentUser.CreateSubKey(@"Software\ProductDesigner\Settings");
			if((registryKey.GetValue("ShowQuickStart") == null)||
				((string)registryKey.GetValue("ShowQuickStart")).CompareTo("True")==0)
			{
				quickStartForm = new QuickStartForm();
				quickStartForm.TopMost = true;
				quickStartForm.Show();
			}

			// OnPrintPage indexes outlineCounters by indent level, so these ten entries must exist
			// before the first print or preview.
			for(int x=0; x<10; x++)
			{
				outlineCounters.Add(0);
			}
			CheckForUpdates();
		}
	
		/// <summary>
		/// Offers to save unsaved changes when the window closes; the prompt has no Cancel and
		/// e.Cancel is never set, so closing always continues after the answer.
		/// </summary>
		private void onClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(!documentSaved)
			{
				if(MessageBox.Show(this, "Do you want to save changes to \"" + projectTitle + "\" ?", "Product Designer", MessageBoxButtons.YesNo) == DialogResult.Yes)
					OnSave(this, null);
			}
		}

		/// <summary>
		/// Returns from the sorted view to the editable grid and selects the first requirement's
		/// summary cell.
		/// </summary>
		private void OnClearSort(object sender, System.EventArgs e)
		{
			this.btnClearSort.Enabled		= false;
			this.gridSorted.Visible			= false;
			this.grid.Visible				= true;
			this.grid.SelectCell(this.grid[2,4]);
		}

		private void OnExit(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Starts the export on a new single-threaded-apartment thread; ExportToExcel at once
		/// marshals itself back with Invoke, so the export runs on the UI thread while that thread
		/// waits.
		/// </summary>
		private void OnSaveAsToExcel(object sender, System.EventArgs e)
		{
			Thread exportThread = new Thread(new ThreadStart(ExportToExcel));
			exportThread.SetApartmentState(ApartmentState.STA);
			exportThread.Start();
		}

		/// <summary>
		/// Same threading pattern as the spreadsheet export; ExportToWord also marshals back to the
		/// UI thread.
		/// </summary>
		private void OnSaveAsToWord(object sender, System.EventArgs e)
		{
			Thread exportThread = new Thread(new ThreadStart(ExportToWord));
			exportThread.SetApartmentState(ApartmentState.STA);
			exportThread.Start();
		}

		/// <summary>
		/// Offers to save changes (Cancel aborts), then lets the user pick a template, resets the
		/// grid and loads the chosen template file from the Templates folder under the start-up
		/// path.
		/// </summary>
		private void OnNew(object sender, System.EventArgs e)
		{
			if(!documentSaved)
			{
				DialogResult result = MessageBox.Show(this, "Do you want to save changes to \"" + projectTitle + "\" ?", "Product Designer", MessageBoxButtons.YesNoCancel);
				if(result == DialogResult.Cancel)
					return;
				if(result == DialogResult.Yes)
					OnSave(this, null);
			}

			TemplateSelectionForm templateSelection = new TemplateSelectionForm();
			if(templateSelection.ShowDialog() == DialogResult.OK)
			{
				this.Text = applicationTitle;
				// Clears every row and rebuilds the cell matrix at RowCapacity rows before
				// InitializeDocument recreates headers and row cells.
				grid.RemoveRow(0, grid.RowCount - 1);
				grid.InitializeMatrix(RowCapacity, grid.ColCount);
				description		= "";
				projectTitle	= "My Project";
				startDate		= DateTime.Now;
				endDate			= DateTime.Now;
				InitializeDocument(ref grid);
				grid.Visible	= true;
				grid.Enabled	= true;

				// Appends 500 empty entries to each side list; OpenDocument appends more and then
				// replaces the lists with those read from the template.
				for(int x=0; x<500; x++)
				{
					RowAttachmentContents.Add(new ArrayList());
					RowAttachments.Add(new ArrayList());
					RowLinks.Add(new ArrayList());
				}

				OpenDocument(Application.StartupPath + "\\Templates\\" + templateSelection.TemplateName + ".prt");
				// A document started from a template counts as unsaved and has no path, so the
				// first Save asks for a file name instead of writing over the template.
				documentSaved	= false;
				m_fileName		= "";
			}
		}

		/// <summary>
		/// Hides and disables the grid and marks the document saved so closing does not prompt;
		/// grid contents and m_fileName stay as they were.
		/// </summary>
		private void OnClose(object sender, System.EventArgs e)
		{
			grid.Visible	= false;
			grid.Enabled	= false;
			documentSaved	= true;
		}

		/// <summary>
		/// The chosen font applies to the main grid at once and, through theFont, to any grid
		/// InitializeDocument formats later.
		/// </summary>
		private void OnFont(object sender, System.EventArgs e)
		{
			fontDialog = new FontDialog();
			fontDialog.Font = theFont;
			if(fontDialog.ShowDialog() == DialogResult.OK)
			{
				theFont = fontDialog.Font;
				grid.Font = theFont;
				grid.Invalidate();
			}
		}

		/// <summary>
		/// Opens a non-modal find window bound to the grid by reference, kept above other windows.
		/// </summary>
		private void OnSearch(object sender, System.EventArgs e)
		{
			Application.EnableVisualStyles();
			Application.DoEvents();
			FindReplaceForm findForm = new FindReplaceForm(ref grid);
			findForm.Show();
			findForm.TopMost = true;
		}

		private void OnOptions(object sender, System.EventArgs e)
		{
			OptionsForm options = new OptionsForm();
			options.ShowDialog();
		}

		/// <summary>
		/// Shows page setup for the current print document, creating one if none exists, and keeps
		/// the result in pageSetting for later print jobs.
		/// </summary>
		private void OnPageSetup(object sender, System.EventArgs e)
		{
			try
			{
				pageSetupDialog = new PageSetupDialog();
				if(printDocument == null)
				{
					printDocument = new PrintDocument();
					printDocument.DocumentName = m_fileName;
				}
				pageSetupDialog.Document = printDocument;
				if(pageSetupDialog.ShowDialog() == DialogResult.OK)
					pageSetting = printDocument.DefaultPageSettings;
			}
			catch(Exception exception)
			{
				MessageBox.Show(this, exception.Message);
				EventLog eventLog = new EventLog();
				eventLog.Source = "Product Designer 2003";
				eventLog.WriteEntry(exception.Message, EventLogEntryType.Error, 0);
			}
		}

		/// <summary>
		/// Builds a new PrintDocument on each call so only one PrintPage handler is attached, then
		/// sizes the preview 100 units inside the form on each side; a 1024 by 768 form at (0,0)
		/// gives a preview at (100,100) sized 824 by 568.
		/// </summary>
		private void OnPrintPreview(object sender, System.EventArgs e)
		{
			EventLog eventLog;
			try
			{
				printDocument = new PrintDocument();
				printDocument.DocumentName = m_fileName;
				printDocument.DefaultPageSettings = pageSetting;
				printPreviewDialog = new PrintPreviewDialog();
				printPreviewDialog.Document = printDocument;
				printDocument.PrintPage += new PrintPageEventHandler(OnPrintPage);
				printPreviewDialog.Top		= this.Bounds.Top + 100;
				printPreviewDialog.Left		= this.Bounds.Left + 100;
				printPreviewDialog.Width	= this.Bounds.Width - 200;
				printPreviewDialog.Height	= this.Bounds.Height - 200;
				printPreviewDialog.ShowDialog(this);
			}
			catch(Exception exception)
			{
				MessageBox.Show(this, exception.Message);
				eventLog = new EventLog();
				eventLog.Source = "Product Designer 2003";
				eventLog.WriteEntry(exception.Message, EventLogEntryType.Error, 0);
			}
		}

		/// <summary>
		/// Same document setup as the preview; printing starts only when the print dialog returns
		/// OK.
		/// </summary>
		private void OnPrint(object sender, System.EventArgs e)
		{
			try
			{
				printDocument = new PrintDocument();
				printDocument.DocumentName = m_fileName;
				printDocument.DefaultPageSettings = pageSetting;
				printDocument.PrintPage += new PrintPageEventHandler(OnPrintPage);
				printDialog = new PrintDialog();
				printDialog.Document = printDocument;
				if(printDialog.ShowDialog() == DialogResult.OK)
					printDocument.Print();
			}
			catch(Exception exception)
			{
				MessageBox.Show(this, exception.Message);
				EventLog eventLog = new EventLog();
				eventLog.Source = "Product Designer 2003";
				eventLog.WriteEntry(exception.Message, EventLogEntryType.Error, 0);
			}
		}

		/// <summary>
		/// Asks for a target path, defaulting to a "My Requirements" folder under the user's
		/// documents and a name built from the project title, then saves and shows the file name in
		/// the title bar.
		/// </summary>
		private void OnSaveAs(object sender, System.EventArgs e)
		{
			saveDialog.Filter = "Product Designer Files (*.prd)|*.prd|Product Designer Templates (*.prt)|*.prt";
			if(saveDialog.InitialDirectory.Length == 0)
				saveDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\My Requirements";
			if(saveDialog.FileName.Length == 0)
				saveDialog.FileName = projectTitle + ".prd";

			if(saveDialog.ShowDialog(this) == DialogResult.OK)
			{
				m_fileName = saveDialog.FileName;
				// Keeps only the part after the last backslash, e.g. "C:\Docs\Plan.prd" shows as
				// "Plan.prd"; with no backslash LastIndexOf gives -1 and the whole path is kept.
				this.Text = "Product Designer - " + m_fileName.Substring(m_fileName.LastIndexOf("\\") + 1);
				SaveDocument(m_fileName);
			}
			// Refreshes the Recent Files menu whether or not the dialog was cancelled.
			LoadRecentFiles();
		}

		/// <summary>
		/// Public because onClosing, OnNew and OnMailRecipient also save through it; a document
		/// without a path goes through Save As.
		/// </summary>
		public void OnSave(object sender, System.EventArgs e)
		{
			if(m_fileName == null || m_fileName.Length <= 0)
				OnSaveAs(sender, e);
			else
				SaveDocument(m_fileName);
			LoadRecentFiles();
		}

		/// <summary>
		/// Resets the grid and document fields, reads the chosen file and marks it saved; failures
		/// thrown here are only logged, while OpenDocument shows its own warnings.
		/// </summary>
		private void OnOpen(object sender, System.EventArgs e)
		{
			openDialog.Filter = "Product Designer Files (*.prd)|*.prd|Product Designer Templates (*.prt)|*.prt";
			if(openDialog.InitialDirectory.Length == 0)
				openDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\My Requirements";

			if(openDialog.ShowDialog(this) == DialogResult.OK)
			{
				// The wait cursor is restored in the finally block even when loading throws.
				this.Cursor = Cursors.WaitCursor;
				try
				{
					try
					{
						grid.Visible	= true;
						grid.Enabled	= true;
						grid.RemoveRow(0, grid.RowCount - 1);
						grid.InitializeMatrix(RowCapacity, grid.ColCount);
						description		= "";
						projectTitle	= "My Project";
						startDate		= DateTime.Now;
						endDate			= DateTime.Now;
						InitializeDocument(ref grid);
						m_fileName		= openDialog.FileName;
						OpenDocument(m_fileName);
						this.Text = "Product Designer - " + m_fileName.Substring(m_fileName.LastIndexOf("\\") + 1);
						documentSaved	= true;
					}
					catch(Exception exception)
					{
						EventLog eventLog = new EventLog();
						eventLog.Source = "Product Designer 2003";
						eventLog.WriteEntry(exception.Message, EventLogEntryType.Error, 0);
					}
				}
				finally
				{
					this.Cursor = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Opens the path at position 0 of recentFiles, filled in registry order by
		/// LoadRecentFiles, and records it so Save writes back to it; OnFile2 to OnFile4 do the
		/// same for positions 1 to 3.
		/// </summary>
		private void OnFile1(object sender, System.EventArgs e)
		{
			OpenDocument((string)recentFiles[0]);
			m_fileName = (string)recentFiles[0];
		}

		private void OnFile2(object sender, System.EventArgs e)
		{
			OpenDocument((string)recentFiles[1]);
			m_fileName = (string)recentFiles[1];
		}

		private void OnFile3(object sender, System.EventArgs e)
		{
			OpenDocument((string)recentFiles[2]);
			m_fileName = (string)recentFiles[2];
		}

		private void OnFile4(object sender, System.EventArgs e)
		{
			OpenDocument((string)recentFiles[3]);
			m_fileName = (string)recentFiles[3];
		}

		private void OnHelpAbout(object sender, System.EventArgs e)
		{
			AboutDialog about = new AboutDialog();
			about.ShowDialog();
		}

		/// <summary>
		/// Inserts an empty requirement above the current row, moves the selection to its summary
		/// and restripes, which also renumbers column 1.
		/// </summary>
		private void OnInsertRequirement(object sender, System.EventArgs e)
		{
			if(grid.CurrentCell != null)
			{
				int row = grid.CurrentCell.Row;
				InsertRequirementRow(ref grid, row, true);
				grid.SelectCell(grid[row,4]);
				ApplyRowStriping(ref grid);
			}
		}

		/// <summary>
		/// Edits the project name, description and dates; on OK the title cell is rebuilt as "name
		/// - Ending:date".
		/// </summary>
		private void OnProjectInformation(object sender, System.EventArgs e)
		{
			ProjectDetailsForm projectDetails = new ProjectDetailsForm();
			projectDetails.ProjectName	= projectTitle;
			projectDetails.Description	= description;
			projectDetails.StartDate	= startDate;
			projectDetails.EndDate		= endDate;
			projectDetails.IsLocked		= documentLocked;
			if(projectDetails.ShowDialog() == DialogResult.OK)
			{
				projectTitle	= projectDetails.ProjectName;
				description		= projectDetails.Description;
				startDate		= projectDetails.StartDate;
				endDate			= projectDetails.EndDate;
				grid[0,1].Value	= projectTitle + " - Ending:" + endDate.ToShortDateString();
			}
		}

		/// <summary>
		/// Unlike the other exports, this one runs directly on the UI thread.
		/// </summary>
		private void OnSaveAsToMSProject(object sender, System.EventArgs e)
		{
			ExportToProject();
		}

		private void OnSpelling(object sender, System.EventArgs e)
		{
		}

		private void OnRequirementInformation(object sender, System.EventArgs e)
		{
			ShowRequirementDetails(grid.CurrentCell, 0);
		}

		/// <summary>
		/// Clipboard commands go through the grid's cell editor.
		/// </summary>
		private void OnPaste(object sender, System.EventArgs e)
		{
			grid.Editor.Paste();
		}

		private void OnCopy(object sender, System.EventArgs e)
		{
			grid.Editor.Copy();
		}

		private void OnCut(object sender, System.EventArgs e)
		{
			grid.Editor.Cut();
		}

		/// <summary>
		/// Removes the current row and the same index from each side list so they stay aligned;
		/// unlike the toolbar Delete it asks no confirmation and removes only that row.
		/// </summary>
		private void OnDeleteRequirement(object sender, System.EventArgs e)
		{
			if(grid.CurrentCell != null)
			{
				int row = grid.CurrentCell.Row;
				grid.RemoveRow(row);
				RowAttachmentContents.RemoveAt(row);
				RowAttachments.RemoveAt(row);
				RowLinks.RemoveAt(row);
				grid.SelectCell(grid[row,4]);
				ApplyRowStriping(ref grid);
			}
		}

		/// <summary>
		/// Opens the find window in replace mode.
		/// </summary>
		private void OnReplace(object sender, System.EventArgs e)
		{
			FindReplaceForm findForm = new FindReplaceForm(ref grid);
			findForm.replaceMode = true;
			findForm.Show();
			findForm.TopMost = true;
		}

		/// <summary>
		/// Edits the resource list; after OK every column-8 cell is replaced by a new drop-down
		/// built from the current keys, keeping its current text, so every row offers the edited
		/// choices.
		/// </summary>
		private void OnAvailableResources(object sender, System.EventArgs e)
		{
			OptionsForm options = new OptionsForm();
			options.ListKind = 1;
			options.SetReferenceData(ref ResourceOptions);
			if(options.ShowDialog() == DialogResult.OK)
			{
				this.Cursor = Cursors.WaitCursor;
				string value = "";
				DropDownCell dropDown = null;
				for(int row=2; row<grid.RowCount; row++)
				{
					value = grid[row,8].Value.ToString();
					dropDown = new DropDownCell(typeof(string), value, ResourceOptions.Keys);
					grid[row,8] = dropDown;
					// The replacement cell starts without handlers, so change tracking is attached
					// again here.
					grid[row,8].ChangesMade		+= new EventHandler(OnChangedRequirement);
					grid[row,8].TrackChanges	= true;
					grid[row,8].TxtAlignment	= ContentAlignment.MiddleCenter;
					grid[row,8].TxtCellFormat	= EditOptions.HotComboBox;
				}
				// Restripes so the replaced cells get the row colours and borders again.
				ApplyRowStriping(ref grid);
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Edits the type list only; no grid column is rebuilt afterwards.
		/// </summary>
		private void OnTypes(object sender, System.EventArgs e)
		{
			OptionsForm options = new OptionsForm();
			options.ListKind = 2;
			options.SetReferenceData(ref TypeOptions);
			options.ShowDialog();
		}

		/// <summary>
		/// Same rebuild as OnAvailableResources, applied to the priority drop-downs in column 5.
		/// </summary>
		private void OnPriorities(object sender, System.EventArgs e)
		{
			OptionsForm options = new OptionsForm();
			options.ListKind = 3;
			options.SetReferenceData(ref PriorityOptions);
			if(options.ShowDialog() == DialogResult.OK)
			{
				this.Cursor = Cursors.WaitCursor;
				string value = "";
				DropDownCell dropDown = null;
				for(int row=2; row<grid.RowCount; row++)
				{
					value = grid[row,5].Value.ToString();
					dropDown = new DropDownCell(typeof(string), value, PriorityOptions.Keys);
					grid[row,5] = dropDown;
					grid[row,5].ChangesMade		+= new EventHandler(OnChangedRequirement);
					grid[row,5].TrackChanges	= true;
					grid[row,5].TxtAlignment	= ContentAlignment.MiddleCenter;
					grid[row,5].TxtCellFormat	= EditOptions.HotComboBox;
				}
				ApplyRowStriping(ref grid);
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Edits the category list only; no grid column is rebuilt afterwards.
		/// </summary>
		private void OnCategories(object sender, System.EventArgs e)
		{
			OptionsForm options = new OptionsForm();
			options.ListKind = 4;
			options.SetReferenceData(ref CategoryOptions);
			options.ShowDialog();
		}

		/// <summary>
		/// Same rebuild as OnAvailableResources, applied to the source drop-downs in column 6.
		/// </summary>
		private void OnSources(object sender, System.EventArgs e)
		{
			OptionsForm options = new OptionsForm();
			options.ListKind = 5;
			options.SetReferenceData(ref SourceOptions);
			if(options.ShowDialog() == DialogResult.OK)
			{
				this.Cursor = Cursors.WaitCursor;
				string value = "";
				DropDownCell dropDown = null;
				for(int row=2; row<grid.RowCount; row++)
				{
					value = grid[row,6].Value.ToString();
					dropDown = new DropDownCell(typeof(string), value, SourceOptions.Keys);
					grid[row,6] = dropDown;
					grid[row,6].ChangesMade		+= new EventHandler(OnChangedRequirement);
					grid[row,6].TrackChanges	= true;
					grid[row,6].TxtAlignment	= ContentAlignment.MiddleCenter;
					grid[row,6].TxtCellFormat	= EditOptions.HotComboBox;
				}
				ApplyRowStriping(ref grid);
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Opens the compiled help file in the start-up folder at its table of contents.
		/// </summary>
		private void OnHelpContents(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, Application.StartupPath + "/ProductDesignerHelp.chm", HelpNavigator.TableOfContents);
		}

		/// <summary>
		/// The ShowHelp call with the topic path is what opens the page; the HelpProvider only
		/// holds the file and keyword used to build it.
		/// </summary>
		private void OnGettingStarted(object sender, System.EventArgs e)
		{
			HelpProvider helpProvider = new HelpProvider();
			helpProvider.HelpNamespace = Application.StartupPath + "/ProductDesignerHelp.chm";
			helpProvider.SetHelpKeyword(this, "Source/GettingStarted.htm");
			helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
			Help.ShowHelp(this, helpProvider.HelpNamespace, "Source/GettingStarted.htm");
		}

		private void OnWhatsNew(object sender, System.EventArgs e)
		{
			HelpProvider helpProvider = new HelpProvider();
			helpProvider.HelpNamespace = Application.StartupPath + "/ProductDesignerHelp.chm";
			helpProvider.SetHelpKeyword(this, "Source/WhatsNew.htm");
			helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
			Help.ShowHelp(this, helpProvider.HelpNamespace, "Source/WhatsNew.htm");
		}

		/// <summary>
		/// Starts the browser executable named in the call with an external purchase page.
		/// </summary>
		private void OnRegister(object sender, System.EventArgs e)
		{
			Process.Start("Iexplore.exe", "https://www.2checkout.com/cgi-bin/sbuyers/cartpurchase1.2c?sid=YOUR_SELLER_ID&order_number=YOUR_PRODUCT_ID&cart_order_id=1&total=35.00&demo=&company_name=QuabeVia&web_site=http://www.quabevia.example&acc_can=N&acc_int=N&diff_ship=N&can_handling=0.00&int_handling=0.00&card_holder_name=&street_address=&city=&state=&zip=&country=&phone=&email=&quote=");
		}

		/// <summary>
		/// Opens the online feedback page in the same browser executable.
		/// </summary>
		private void OnFeedback(object sender, System.EventArgs e)
		{
			Process.Start("Iexplore.exe", "http://www.quabevia.example/feedback.htm");
		}

		/// <summary>
		/// Shows the lock dialog with the current state and password; on OK the password is stored
		/// in either case, then the document is locked or unlocked according to the dialog.
		/// </summary>
		private void OnProtectDocument(object sender, System.EventArgs e)
		{
			LockDocumentForm lockForm = new LockDocumentForm();
			lockForm.IsLocked = documentLocked;
			lockForm.Password = documentPassword;
			if(lockForm.ShowDialog() == DialogResult.OK)
			{
				documentPassword = lockForm.Password;
				if(lockForm.IsLocked)
				{
					LockDocument();
					return;
				}
				UnlockDocument();
			}
		}

		/// <summary>
		/// Turns the start-up QuickStart setting back on in the registry and shows QuickStart right
		/// away.
		/// </summary>
		private void OnShowQuickStart(object sender, System.EventArgs e)
		{
			RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(@"Software\ProductDesigner\Settings");
			registryKey.SetValue("ShowQuickStart", "True");
			quickStartForm = new QuickStartForm();
			quickStartForm.TopMost = true;
			quickStartForm.Show();
		}

		/// <summary>
		/// Opens the manual update dialog; the automatic check is CheckForUpdates.
		/// </summary>
		private void OnCheckForUpdates(object sender, System.EventArgs e)
		{
			UpdateForm update = new UpdateForm();
			update.ShowDialog();
		}

		/// <summary>
		/// Dispatches requirement toolbar buttons by their ToolTipText; the four detail buttons
		/// open the details dialog on tabs 0, 2, 3 and 4.
		/// </summary>
		private void OnRequirementsToolbarClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			string command = e.Button.ToolTipText;

			if(command.CompareTo("Indent") == 0)
				IndentRequirement();
			else if(command.CompareTo("Outdent") == 0)
				OutdentRequirement();
			else if(command.CompareTo("Details") == 0)
				ShowRequirementDetails(grid.CurrentCell, 0);
			else if(command.CompareTo("Requirement Notes") == 0)
				ShowRequirementDetails(grid.CurrentCell, 2);
			else if(command.CompareTo("File Attachments") == 0)
				ShowRequirementDetails(grid.CurrentCell, 3);
			else if(command.CompareTo("Web Hyperlinks") == 0)
				ShowRequirementDetails(grid.CurrentCell, 4);
			else if(command.CompareTo("Lock Document") == 0)
				OnProtectDocument(sender, e);
			else if(command.CompareTo("Insert") == 0)
			{
				if(grid.CurrentCell != null)
				{
					int row = grid.CurrentCell.Row;
					InsertRequirementRow(ref grid, row, true);
					grid.SelectCell(grid[row,4]);
					ApplyRowStriping(ref grid);
				}
			}
			else if(command.CompareTo("Delete") == 0)
			{
				// Asks for confirmation first; a parent row is deleted together with every
				// following row indented deeper than it, and each removal also drops the same
				// index from the side lists.
				if(MessageBox.Show(this, "Are you sure you want to delete this requirement?", "Confirmation", MessageBoxButtons.YesNo) == DialogResult.Yes && grid.CurrentCell != null)
				{
					GridCell cell = (GridCell)grid[grid.CurrentCell.Row, 4];
					int row = grid.CurrentCell.Row;
					int level = cell.IndentLevel;
					if(cell.IsParent)
					{
						// After RemoveRow the next row has moved into index row, so the loop
						// re-reads that index; with levels 0 (parent), 1, 2, 1, 0 it removes the
						// first four rows and stops at the second level-0 row.
						do
						{
							grid.RemoveRow(row);
							RowAttachmentContents.RemoveAt(row);
							RowAttachments.RemoveAt(row);
							RowLinks.RemoveAt(row);
							cell = (GridCell)grid[row, 4];
						}
						while(cell.IndentLevel > level);
					}
					else
					{
						grid.RemoveRow(row);
						RowAttachmentContents.RemoveAt(row);
						RowAttachments.RemoveAt(row);
						RowLinks.RemoveAt(row);
					}
					// Selects whatever row now sits at the deleted position and restripes to
					// renumber.
					grid.SelectCell(grid[row,4]);
					ApplyRowStriping(ref grid);
				}
			}
			else if(command.CompareTo("Export to Microsoft Word") == 0)
				OnSaveAsToWord(sender, null);
			else if(command.CompareTo("Export to Microsoft Excel") == 0)
				OnSaveAsToExcel(sender, null);
			else if(command.CompareTo("Export to Microsoft Project") == 0)
				OnSaveAsToMSProject(sender, null);
			else if(command.CompareTo("Expand") == 0)
			{
				// Expand and Collapse act only on a selected cell.
				if(grid.CurrentCell != null)
					grid.Expand(grid.CurrentCell);
			}
			else if(command.CompareTo("Expand All") == 0)
				ExpandAll();
			else if(command.CompareTo("Collapse") == 0)
			{
				if(grid.CurrentCell != null)
					grid.Collapse(grid.CurrentCell);
			}
			else if(command.CompareTo("Collapse All") == 0)
				CollapseAll();
		}

		/// <summary>
		/// Dispatches document toolbar buttons by ToolTipText to the same handlers the menus use,
		/// passing null event arguments.
		/// </summary>
		private void OnDocumentsToolbarClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			string command = e.Button.ToolTipText;

			if(command.CompareTo("New") == 0)
				OnNew(sender, null);
			else if(command.CompareTo("Open") == 0)
				OnOpen(sender, null);
			else if(command.CompareTo("Save") == 0)
				OnSave(sender, null);
			else if(command.CompareTo("Search") == 0)
				OnSearch(sender, null);
			else if(command.CompareTo("Print") == 0)
				OnPrint(sender, null);
			else if(command.CompareTo("Print Preview") == 0)
				OnPrintPreview(sender, null);
			else if(command.CompareTo("Spelling") == 0)
				OnSpelling(sender, null);
			else if(command.CompareTo("Cut") == 0)
				OnCut(sender, null);
			else if(command.CompareTo("Copy") == 0)
				OnCopy(sender, null);
			else if(command.CompareTo("Paste") == 0)
				OnPaste(sender, null);
			else if(command.CompareTo("Help") == 0)
				OnHelpContents(sender, null);
		}

		/// <summary>
		/// Column 2 toggles the flag image, column 3 opens the attachments tab, and any other
		/// double-clicked column opens the details tab; every case marks the document unsaved.
		/// </summary>
		private void OnCellDoubleClicked(object sender, EventArgs e)
		{
			SpreadsheetCell cell = (SpreadsheetCell)sender;
			if(cell.Col == 2 && cell.MkImage == null)
			{
				// Flag image loaded from the Images folder under the start-up path; its presence
				// is what SaveDocument stores as the row's flag.
				grid[cell.Row, cell.Col].MkImage = Image.FromFile(Application.StartupPath + "/Images/img_flag.gif");
				grid[cell.Row, cell.Col].TxtImageAlignment = ContentAlignment.MiddleCenter;
			}
			else if(cell.Col == 2 && cell.MkImage != null)
			{
				grid[cell.Row, cell.Col].MkImage = null;
			}
			else if(cell.Col == 3)
			{
				// Uses the grid's current cell rather than sender; ShowRequirementDetails reads
				// only its row.
				ShowRequirementDetails(grid.CurrentCell, 3);
			}
			else
			{
				// Passes the column 11 cell of the clicked row; only its Row is used, so the
				// column choice does not change which requirement opens.
				ShowRequirementDetails(grid[cell.Row, 11], 0);
			}
			documentSaved = false;
		}

		private void OnDescriptionClicked(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Header handler for columns 5 to 8: copies the requirement rows into gridSorted, drops
		/// rows with no summary, sorts on the current cell's column and swaps gridSorted into view
		/// with a sorted-list banner.
		/// </summary>
		private void OnSortColumn(object sender, EventArgs e)
		{
			int column;
			string sortName = "";
			try
			{
				try
				{
					this.Cursor = Cursors.WaitCursor;
					// Only one sort at a time: the user can clear the current sort, and the method
					// returns either way without sorting.
					if(gridSorted.Visible)
					{
						if(MessageBox.Show(this, "The current sorting condition must be cleared before sorting another column. \nWould you like to clear the current sort results?", "Information", MessageBoxButtons.YesNo) == DialogResult.Yes)
							OnClearSort(sender, e);
						return;
					}

					gridSorted.InitializeMatrix(grid.RowCount, grid.ColCount);
					InitializeDocument(ref gridSorted);

					// Copies columns 1 to ColCount - 2 and rows 2 to RowCount - 2, i.e. columns 1
					// to 17 for the 19-column grid, including the row numbers in column 1.
					for(int col = 1; col < grid.ColCount - 1; col++)
					{
						for(int row = 2; row < grid.RowCount - 1; row++)
						{
							if(grid[row,col].Value != null)
							{
								if(col == 4)
								{
									// Parent summaries are not copied, so parent rows end up with
									// an empty summary and are removed below.
									GridCell cell = (GridCell)grid[row,col];
									if(!cell.IsParent)
									{
										gridSorted[row,col].Value	= grid[row,col].Value;
										gridSorted[row,col].MkImage	= grid[row,col].MkImage;
									}
								}
								else
								{
									gridSorted[row,col].Value	= grid[row,col].Value;
									gridSorted[row,col].MkImage	= grid[row,col].MkImage;
								}
							}
						}
					}

					// The sort key is the grid's current cell column, not a value taken from the
					// clicked header.
					column = grid.CurrentCell.Col;
					// Clears tree images from summaries and deletes rows with an empty summary;
					// row-- re-checks the index a deleted row's successor has moved into.
					for(int row = 2; row < gridSorted.RowCount; row++)
					{
						gridSorted[row,4].MkImage = null;
						if(gridSorted[row,4].Value == null || gridSorted[row,4].Value.ToString().Length == 0)
						{
							gridSorted.RemoveRow(row, 1);
							row--;
						}
					}

					// Sorts the block from row 2, column 1 to the last row and column on the
					// chosen key column.
					gridSorted.SortRangeRows(2, 1, gridSorted.RowCount - 1, gridSorted.ColCount - 1, column, true, null);

					// Names the sorted column for the banner; columns other than 5 to 8 leave the
					// name empty.
					switch(column)
					{
						case 5:
							sortName = "PRIORITY";
							break;
						case 6:
							sortName = "SOURCE";
							break;
						case 7:
							sortName = "EFFORT";
							break;
						case 8:
							sortName = "RESOURCE";
							break;
					}

					// Marks the sorted view in the title cell with a distinct background and a
					// banner that also shows the project title and end date.
					gridSorted[0,1].TxtBackColor = Color.Tomato;
					gridSorted[0,1].Value = "  [SORTED LIST: " + sortName + "]   " + projectTitle + " - " + endDate.ToShortDateString();
					btnClearSort.Enabled	= true;
					grid.Visible			= false;
					gridSorted.Visible		= true;
				}
				catch(Exception exception)
				{
					// Sort failures are written to the console only; the finally block still
					// restores the cursor.
					Console.WriteLine(exception.Message);
				}
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Attached to every tracked cell's ChangesMade event, so any edit marks the document
		/// unsaved.
		/// </summary>
		private void OnChangedRequirement(object sender, EventArgs e)
		{
			documentSaved = false;
		}

		private void OnCellKeyPress(object sender, KeyPressEventArgs e)
		{
			documentSaved = false;
		}

		/// <summary>
		/// Grid key handler: Insert adds a requirement above the current row, and F1 opens the help
		/// contents.
		/// </summary>
		private void OnKeyPress(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == System.Windows.Forms.Keys.Insert && grid.CurrentCell != null)
			{
				int row = grid.CurrentCell.Row;
				InsertRequirementRow(ref this.grid, row, true);
				grid.SelectCell(grid[row,4]);
				ApplyRowStriping(ref this.grid);
			}
			if(e.KeyCode == System.Windows.Forms.Keys.F1)
			{
				Help.ShowHelp(this, Application.StartupPath + "/ProductDesignerHelp.chm", HelpNavigator.TableOfContents);
			}
		}

		/// <summary>
		/// Saves first, which may open Save As, then opens a mailto address with the escaped file
		/// name in the subject and the escaped full path as attachment.
		/// </summary>
		private void OnMailRecipient(object sender, System.EventArgs e)
		{
			OnSave(sender, e);
			Process.Start("mailto:?subject=Emailing: " + Uri.EscapeDataString(m_fileName.Substring(m_fileName.LastIndexOf("\\") + 1)) + "&body=Message.&attachment=" + Uri.EscapeDataString(m_fileName));
		}
		#endregion

		#region Support Methods
		/// <summary>
		/// Formats a sheet as a requirements document: merged title in row 0, column widths, header
		/// labels in row 1, editable cells in every row from 2 in place, striping, and selection of
		/// the first summary cell; used for both grid and gridSorted.
		/// </summary>
		private void InitializeDocument(ref SheetGrid sheet)
		{
			sheet.CellAlignment	= AlignmentFlags.Vertical;
			sheet.FreezeRow		= 2;
			sheet.FreezeCol		= 2;
			// The title cell is merged from column 1 with the light-blue fill used for borders
			// elsewhere.
			sheet[0,1] = new SpreadsheetCell(projectTitle + " - Ending:" + endDate.ToShortDateString());
			sheet.Font = theFont;
			sheet[0,1].AdditionalHeight	= 9;
			sheet[0,1].TxtBackColor		= Color.FromArgb(148,190,231);
			sheet[0,1].TxtFontColor		= Color.White;
			SpreadsheetCell.SetMergeCells(sheet[0,1], EditState.Start, 1f, Color.FromArgb(148,190,231), Color.FromArgb(148,190,231));

			// Column 0 and columns 10 to 18 are hidden with width 0; the visible columns total
			// 1085 units.
			sheet.SetColWidth(0,0);
			sheet.SetColWidth(1,35);
			sheet.SetColWidth(2,25);
			sheet.SetColWidth(3,25);
			sheet.SetColWidth(4,475);
			sheet.SetColWidth(5,50);
			sheet.SetColWidth(6,100);
			sheet.SetColWidth(7,100);
			sheet.SetColWidth(8,175);
			sheet.SetColWidth(9,100);
			sheet.SetColWidth(10,0);
			sheet.SetColWidth(11,0);
			sheet.SetColWidth(12,0);
			sheet.SetColWidth(13,0);
			sheet.SetColWidth(14,0);
			sheet.SetColWidth(16,0);
			sheet.SetColWidth(15,0);
			sheet.SetColWidth(17,0);
			sheet.SetColWidth(18,0);

			// Subtracts the listed column widths from the sheet width and gives any leftover to
			// column 10; with a sheet 1200 wide the listed widths total 1035, so column 10 becomes
			// 165 wide, while a narrower sheet leaves it hidden.
			int remainder	= sheet.Width-sheet.GetColWidth(0)-sheet.GetColWidth(1)-sheet.GetColWidth(2)-sheet.GetColWidth(3)-sheet.GetColWidth(4)
				-sheet.GetColWidth(6)-sheet.GetColWidth(7)-sheet.GetColWidth(8)-sheet.GetColWidth(9)-sheet.GetColWidth(10)-sheet.GetColWidth(11)-sheet.GetColWidth(12)-sheet.GetColWidth(13)
				-sheet.GetColWidth(14)-sheet.GetColWidth(16)-sheet.GetColWidth(15)-sheet.GetColWidth(17)-sheet.GetColWidth(18);

			if(remainder>0)
				sheet.SetColWidth(10, sheet.GetColWidth(10)+remainder);

			// Row 1 holds label cells only; their text is the header shown above each column.
			sheet[1,0] = new LabelCell("", false, null, null);
			sheet[1,1] = new LabelCell("", false, null, null);
			sheet[1,2] = new LabelCell("", false, null, null);
			sheet[1,2].MkImage				= Image.FromFile(Application.StartupPath + "/Images/img_flag.gif");
			sheet[1,2].TxtImageAlignment	= ContentAlignment.MiddleCenter;
			sheet[1,3] = new LabelCell("", false, null, null);
			sheet[1,3].MkImage				= Image.FromFile(Application.StartupPath + "/Images/img_attachment.gif");
			sheet[1,3].TxtImageAlignment	= ContentAlignment.MiddleCenter;
			sheet[1,4] = new LabelCell("Requirement Description", false, null, null);
			sheet[1,5] = new LabelCell("Priority", false, null, null);
			// Only the priority, source, effort and resource headers start a sort when clicked.
			sheet[1,5].Clicked += new EventHandler(OnSortColumn);
			sheet[1,6] = new LabelCell("Source", false, null, null);
			sheet[1,6].Clicked += new EventHandler(OnSortColumn);
			sheet[1,7] = new LabelCell("Effort (days)", false, null, null);
			sheet[1,7].Clicked += new EventHandler(OnSortColumn);
			sheet[1,8] = new LabelCell("Resource", false, null, null);
			sheet[1,8].Clicked += new EventHandler(OnSortColumn);
			sheet[1,9] = new LabelCell("Date Entered", false, null, null);

			int[] blankColumns = { 10, 11, 12, 13, 14, 16, 15, 17, 18 };
			foreach(int col in blankColumns)
				sheet[1,col] = new LabelCell("", false, null, null);

			// The attachment header in column 3 is left-aligned; all other headers are centred.
			for(int col = 1; col <= 18; col++)
			{
				if(col == 3)
					sheet[1,col].TxtAlignment = ContentAlignment.MiddleLeft;
				else
					sheet[1,col].TxtAlignment = ContentAlignment.MiddleCenter;
			}

			// addRow false fills existing rows with fresh cells instead of adding rows.
			for(int row=2; row<sheet.RowCount; row++)
			{
				InsertRequirementRow(ref sheet, row, false);
			}
			ApplyRowStriping(ref sheet);
			sheet.SelectCell(sheet[2,4]);
		}

		/// <summary>
		/// Creates the editable cells for one row: a row number in 1, flag and attachment cells in
		/// 2 and 3, the outline summary GridCell in 4, drop-downs in 5, 6 and 8, text boxes in 7, 9
		/// to 14 and 16, and non-editable cells in 15, 17 and 18. For the main grid it also inserts
		/// matching side-list entries.
		/// </summary>
		public void InsertRequirementRow(ref SheetGrid sheet, int rowToInsertAt, bool addRow)
		{
			// addRow true shifts later rows down first; false overwrites the cells already at that
			// row.
			if(addRow)
				sheet.AddRow(rowToInsertAt);

			CellDefaults defaults = new CellDefaults();
			SpreadsheetCell cell = null;
			DropDownCell dropDown = null;

			sheet[rowToInsertAt,1] = new LabelCell("", false, null, null);
			sheet[rowToInsertAt,1].TxtAlignment	= ContentAlignment.MiddleCenter;
			// Row numbers are one less than the grid row, e.g. row 2 shows 1; ApplyRowStriping
			// rewrites them after rows move.
			sheet[rowToInsertAt,1].Value		= rowToInsertAt-1;

			sheet[rowToInsertAt,2] = new SpreadsheetCell();
			sheet[rowToInsertAt,2].TxtCellFormat	= EditOptions.None;
			sheet[rowToInsertAt,2].Doubled			+= new EventHandler(OnCellDoubleClicked);

			sheet[rowToInsertAt,3] = new SpreadsheetCell("");
			sheet[rowToInsertAt,3].TxtCellFormat		= EditOptions.None;
			sheet[rowToInsertAt,3].Doubled				+= new EventHandler(OnCellDoubleClicked);
			sheet[rowToInsertAt,3].TxtImageAlignment	= ContentAlignment.MiddleCenter;

			// Column 4 must be a GridCell because indenting, outlining, printing and export cast
			// it to read IndentLevel and IsParent.
			cell = new GridCell("");
			cell.Defaults = defaults;
			sheet[rowToInsertAt,4] = cell;
			sheet[rowToInsertAt,4].EnabledLocalMenu	= false;
			sheet[rowToInsertAt,4].ChangesMade		+= new EventHandler(OnChangedRequirement);
			sheet[rowToInsertAt,4].Doubled			+= new EventHandler(OnCellDoubleClicked);
			sheet[rowToInsertAt,4].Clicked			+= new EventHandler(OnDescriptionClicked);
			sheet[rowToInsertAt,4].TrackChanges		= true;
			sheet[rowToInsertAt,4].TxtCellFormat	= EditOptions.ParagraphBox;

			// Drop-downs take their choices from the current lookup-table keys; later edits to a
			// table need the rebuild done in OnPriorities and the like.
			dropDown = new DropDownCell(typeof(string), "", PriorityOptions.Keys);
			sheet[rowToInsertAt,5] = dropDown;
			sheet[rowToInsertAt,5].ChangesMade		+= new EventHandler(OnChangedRequirement);
			sheet[rowToInsertAt,5].TrackChanges		= true;
			sheet[rowToInsertAt,5].TxtAlignment		= ContentAlignment.MiddleCenter;
			sheet[rowToInsertAt,5].TxtCellFormat	= EditOptions.HotComboBox;

			dropDown = new DropDownCell(typeof(string), "", SourceOptions.Keys);
			sheet[rowToInsertAt,6] = dropDown;
			sheet[rowToInsertAt,6].ChangesMade		+= new EventHandler(OnChangedRequirement);
			sheet[rowToInsertAt,6].TrackChanges		= true;
			sheet[rowToInsertAt,6].TxtAlignment		= ContentAlignment.MiddleCenter;
			sheet[rowToInsertAt,6].TxtCellFormat	= EditOptions.HotComboBox;

			cell = new SpreadsheetCell("");
			cell.Defaults = defaults;
			sheet[rowToInsertAt,7] = cell;
			sheet[rowToInsertAt,7].ChangesMade		+= new EventHandler(OnChangedRequirement);
			sheet[rowToInsertAt,7].Doubled			+= new EventHandler(OnCellDoubleClicked);
			sheet[rowToInsertAt,7].TrackChanges		= true;
			sheet[rowToInsertAt,7].TxtAlignment		= ContentAlignment.MiddleCenter;
			sheet[rowToInsertAt,7].TxtCellFormat	= EditOptions.TextBox;

			dropDown = new DropDownCell(typeof(string), "", ResourceOptions.Keys);
			sheet[rowToInsertAt,8] = dropDown;
			sheet[rowToInsertAt,8].ChangesMade		+= new EventHandler(OnChangedRequirement);
			sheet[rowToInsertAt,8].Doubled			+= new EventHandler(OnCellDoubleClicked);
			sheet[rowToInsertAt,8].TrackChanges		= true;
			sheet[rowToInsertAt,8].TxtAlignment		= ContentAlignment.MiddleLeft;
			sheet[rowToInsertAt,8].TxtCellFormat	= EditOptions.HotComboBox;

			int[] textColumns = { 9, 10, 11, 12, 13, 14, 16 };
			foreach(int col in textColumns)
			{
				cell = new SpreadsheetCell("");
				cell.Defaults = defaults;
				sheet[rowToInsertAt,col] = cell;
				sheet[rowToInsertAt,col].ChangesMade	+= new EventHandler(OnChangedRequirement);
				sheet[rowToInsertAt,col].Doubled		+= new EventHandler(OnCellDoubleClicked);
				sheet[rowToInsertAt,col].TrackChanges	= true;
				sheet[rowToInsertAt,col].TxtAlignment	= ContentAlignment.MiddleCenter;
				sheet[rowToInsertAt,col].TxtCellFormat	= EditOptions.TextBox;
			}

			sheet[rowToInsertAt,15] = new SpreadsheetCell("");
			sheet[rowToInsertAt,15].TxtCellFormat	= EditOptions.None;
			sheet[rowToInsertAt,15].Doubled			+= new EventHandler(OnCellDoubleClicked);

			sheet[rowToInsertAt,17] = new SpreadsheetCell("");
			sheet[rowToInsertAt,17].TxtCellFormat	= EditOptions.None;

			sheet[rowToInsertAt,18] = new SpreadsheetCell("");
			sheet[rowToInsertAt,18].TxtCellFormat	= EditOptions.None;

			// Reference comparison: only the main grid keeps side lists, so rows built in
			// gridSorted leave them untouched.
			if(sheet != grid)
				return;
			RowAttachmentContents.Insert(rowToInsertAt, new ArrayList());
			RowAttachments.Insert(rowToInsertAt, new ArrayList());
			RowLinks.Insert(rowToInsertAt, new ArrayList());
		}

		/// <summary>
		/// Renumbers column 1 and colours columns 2 onward in two alternating shades for every
		/// requirement row; it must run after any row insert or delete, because row numbers are
		/// stored values.
		/// </summary>
		public void ApplyRowStriping(ref SheetGrid sheet)
		{
			bool isAlternateRow = false;

			for(int x=2;x<sheet.RowCount;x++)
			{
				sheet[x,1].Value  = x-1;

				for(int y=2;y<sheet.ColCount;y++)
				{
					sheet[x,y].ColourBorder(Color.FromArgb(148,190,231));
					if(isAlternateRow)
						sheet[x,y].TxtBackColor = Color.FromArgb(239,243,255);
					else
						sheet[x,y].TxtBackColor = Color.FromArgb(231,235,247);
				}
				isAlternateRow = !isAlternateRow;
			}
		}

		/// <summary>
		/// Same colouring for rows fromRow to toRow - 1; the alternation starts afresh at fromRow
		/// whatever colour the row above has.
		/// </summary>
		public void ApplyRowStriping(ref SheetGrid sheet, int fromRow, int toRow)
		{
			bool isAlternateRow = false;
			for(int x=fromRow; x<toRow; x++)
			{
				sheet[x,1].Value  = x-1;

				for(int y=2; y<sheet.ColCount; y++)
				{
					sheet[x,y].ColourBorder(Color.FromArgb(148,190,231));
					if(isAlternateRow)
						sheet[x,y].TxtBackColor = Color.FromArgb(239,243,255);
					else
						sheet[x,y].TxtBackColor = Color.FromArgb(231,235,247);
				}
				isAlternateRow = !isAlternateRow;
			}
		}

		public void ReserveSpace()
		{
		}

		/// <summary>
		/// Removes the double-click handlers from the flag and attachment columns and turns off
		/// editing in columns 4 to 8; double-click handlers on other columns stay, so details still
		/// open with IsLocked set.
		/// </summary>
		private void LockDocument()
		{
			documentLocked = true;
			for(int row=2; row<grid.RowCount; row++)
			{
				grid[row,2].Doubled -= new EventHandler(OnCellDoubleClicked);
				grid[row,3].Doubled -= new EventHandler(OnCellDoubleClicked);
				grid[row,4].TxtCellFormat = EditOptions.None;
				grid[row,5].TxtCellFormat = EditOptions.None;
				grid[row,6].TxtCellFormat = EditOptions.None;
				grid[row,7].TxtCellFormat = EditOptions.None;
				grid[row,8].TxtCellFormat = EditOptions.None;
			}
		}

		/// <summary>
		/// Restores the double-click handlers and the edit formats InsertRequirementRow assigns to
		/// columns 4 to 8.
		/// </summary>
		private void UnlockDocument()
		{
			documentLocked = false;
			for(int row=2; row<grid.RowCount; row++)
			{
				grid[row,2].Doubled += new EventHandler(OnCellDoubleClicked);
				grid[row,3].Doubled += new EventHandler(OnCellDoubleClicked);
				grid[row,4].TxtCellFormat = EditOptions.ParagraphBox;
				grid[row,5].TxtCellFormat = EditOptions.HotComboBox;
				grid[row,6].TxtCellFormat = EditOptions.HotComboBox;
				grid[row,7].TxtCellFormat = EditOptions.TextBox;
				grid[row,8].TxtCellFormat = EditOptions.HotComboBox;
			}
		}

		/// <summary>
		/// Indents the current requirement one level; a parent is indented together with each
		/// following deeper row. With a level-0 parent and level-1 children, the parent becomes 1,
		/// each child 2, and the loop stops at the next row at level 0 or above.
		/// </summary>
		public void IndentRequirement()
		{
			if(grid.CurrentCell != null)
			{
				GridCell cell = (GridCell)grid[grid.CurrentCell.Row, 4];
				// Empty summaries mark unused rows and are never indented.
				if(cell.Value.ToString().Length == 0)
					return;

				int row = grid.CurrentCell.Row;
				int level = cell.IndentLevel;
				if(cell.IsParent)
				{
					do
					{
						cell.Indent(1, true);
						// If Indent left the level where it was, the loop stops without touching
						// the rows below.
						if(cell.IndentLevel == level)
							return;
						row++;
						cell = (GridCell)grid[row, 4];
					}
					while(cell.IndentLevel > level);
					return;
				}
				cell.Indent(1, true);
			}
		}

		/// <summary>
		/// Outdents only the current row; rows below keep their indentation.
		/// </summary>
		public void OutdentRequirement()
		{
			if(grid.CurrentCell != null)
			{
				GridCell cell = (GridCell)grid[grid.CurrentCell.Row, 4];
				if(cell.Value.ToString().Length == 0)
					return;
				cell.Outdent(1, true);
			}
		}

		/// <summary>
		/// Expands every parent row in the main grid; CollapseAll below does the reverse.
		/// </summary>
		public void ExpandAll()
		{
			GridCell cell = null;
			for(int row=2; row<grid.RowCount; row++)
			{
				cell = (GridCell)grid[row, 4];
				if(cell != null && cell.IsParent)
					grid.Expand(cell);
			}
		}

		public void CollapseAll()
		{
			GridCell cell = null;
			for(int row=2; row<grid.RowCount; row++)
			{
				cell = (GridCell)grid[row, 4];
				if(cell != null && cell.IsParent)
					grid.Collapse(cell);
			}
		}

		public void ClearPendingEdits()
		{
		}

		/// <summary>
		/// Counts the rows SaveDocument writes: each non-empty summary resets the empty run, and an
		/// empty row counts only while the run is at most five. A non-empty row, six empty rows and
		/// another non-empty row give 7 of 8.
		/// </summary>
		private int TotalTasks()
		{
			int	totalItems	= 0;
			int totalEmpty  = 0;
			for(int x=2; x<grid.RowCount; ++x)
			{
				if(grid[x,4].Value.ToString().Length>0)
					totalEmpty = 0;
				else
					totalEmpty++;
				if(totalEmpty<=5)
					totalItems++;
			}
			return totalItems;
		}

		/// <summary>
		/// Writes the document with BinaryFormatter in a fixed order: version string, row count,
		/// title, description, dates, the five lookup tables, one FileDataRow_1_0 per row, the
		/// three side lists, lock flag and password. OpenDocument reads the same order, so any
		/// change must be made on both sides.
		/// </summary>
		public void SaveDocument(string fileName)
		{
			string text = "";
			int emptyRows = 0;
			FileStream stream = null;
			this.Cursor = Cursors.WaitCursor;
			try
			{
				try
				{
					FileDataRow_1_0 dataRow = new FileDataRow_1_0();
					stream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
					BinaryFormatter formatter = new BinaryFormatter();
					string version = "1.0.0";
					// Written first; OpenDocument reads and discards it.
					formatter.Serialize(stream, version);
					formatter.Serialize(stream, TotalTasks());
					formatter.Serialize(stream, projectTitle);
					formatter.Serialize(stream, description);
					formatter.Serialize(stream, startDate);
					formatter.Serialize(stream, endDate);
					formatter.Serialize(stream, ResourceOptions);
					formatter.Serialize(stream, PriorityOptions);
					formatter.Serialize(stream, TypeOptions);
					formatter.Serialize(stream, CategoryOptions);
					formatter.Serialize(stream, SourceOptions);

					for(int row=2; row<grid.RowCount; row++)
					{
						dataRow = new FileDataRow_1_0();
						text = grid[row,4].Value.ToString();
						if(text.Length > 0)
						{
							// _ColumnData order for a filled row: 0 summary, 1 description, 2
							// priority, 3 source, 4 approval, 5 column 11, 6 column 3, 7 status, 8
							// resource, 9 revenue, 10 a fixed placeholder, 11 and 12 columns 17
							// and 18, 13 effort, 14 date.
							dataRow._Row			= row;
							dataRow._IsParent		= ((GridCell)grid[row,4]).IsParent;
							dataRow._Indentation	= ((GridCell)grid[row,4]).IndentLevel;
							// A row counts as flagged when the column 2 cell shows an image.
							if(grid[row,2].MkImage != null)
								dataRow._IsFlagged = true;

							dataRow._ColumnData.Add(grid[row,4].Value.ToString());
							dataRow._ColumnData.Add(grid[row,10].Value.ToString());
							dataRow._ColumnData.Add(grid[row,5].Value.ToString());
							dataRow._ColumnData.Add(grid[row,6].Value.ToString());
							dataRow._ColumnData.Add(grid[row,14].Value.ToString());
							dataRow._ColumnData.Add(grid[row,11].Value.ToString());
							dataRow._ColumnData.Add(grid[row,3].Value.ToString());
							dataRow._ColumnData.Add(grid[row,13].Value.ToString());
							dataRow._ColumnData.Add(grid[row,8].Value.ToString());
							// Revenue and effort go in as floats, or as the int 0 when empty;
							// OpenDocument parses both through ToString, so either type reads
							// back.
							if(grid[row,12].Value.ToString().Length > 0)
								dataRow._ColumnData.Add(float.Parse(grid[row,12].Value.ToString()));
							else
								dataRow._ColumnData.Add(0);
							dataRow._ColumnData.Add("RESERVED");
							dataRow._ColumnData.Add(grid[row,17].Value.ToString());
							dataRow._ColumnData.Add(grid[row,18].Value.ToString());
							if(grid[row,7].Value.ToString().Length > 0)
								dataRow._ColumnData.Add(float.Parse(grid[row,7].Value.ToString()));
							else
								dataRow._ColumnData.Add(0);
							if(grid[row,9].Value.ToString().Length > 0)
								dataRow._ColumnData.Add(DateTime.Parse(grid[row,9].Value.ToString()));
							else
								dataRow._ColumnData.Add(DateTime.Now);
							emptyRows = 0;
						}
						else
						{
							// An empty row stores a single empty string and no row number;
							// OpenDocument places such records one row after the previous one.
							dataRow._ColumnData.Add("");
							emptyRows++;
						}

						// Of a run of empty rows, only the first five are written, the same rule
						// TotalTasks counts.
						if(emptyRows <= 5)
							formatter.Serialize(stream, dataRow);
					}

					formatter.Serialize(stream, RowAttachments);
					formatter.Serialize(stream, RowAttachmentContents);
					formatter.Serialize(stream, RowLinks);
					formatter.Serialize(stream, documentLocked);
					formatter.Serialize(stream, documentPassword);
					// Marked saved only after the last object is written; the path then moves to
					// the front of the recent files.
					documentSaved = true;
					AddRecentFile(fileName);
				}
				catch(FileNotFoundException exception)
				{
					MessageBox.Show(this, exception.Message, "File Save Warning");
					EventLog eventLog = new EventLog();
					eventLog.Source = "Product Designer 2003";
					eventLog.WriteEntry(exception.Message, EventLogEntryType.Error, 0);
				}
				catch(Exception exception)
				{
					MessageBox.Show(this, exception.Message, "File Save Warning");
					documentSaved = false;
					EventLog eventLog = new EventLog();
					eventLog.Source = "Product Designer 2003";
					eventLog.WriteEntry(exception.Message, EventLogEntryType.Error, 0);
				}
			}
			finally
			{
				// stream is still null when the FileStream constructor threw; the empty catch
				// absorbs the failed Close.
				try
				{
					stream.Close();
				}
				catch(Exception)
				{
				}
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Resets the grid and document fields, then reads the objects in the order SaveDocument
		/// wrote them, resolving types through DocumentBinder. Errors are shown in a warning box
		/// and logged, leaving whatever had been loaded so far on screen.
		/// </summary>
		public void OpenDocument(string fileName)
		{
			int row = 0;
			FileStream stream = null;
			this.Cursor = Cursors.WaitCursor;
			try
			{
				try
				{
					this.Text = applicationTitle;
					grid.RemoveRow(0, grid.RowCount - 1);
					grid.InitializeMatrix(RowCapacity, grid.ColCount);
					description		= "";
					projectTitle	= "My Project";
					startDate		= DateTime.Now;
					endDate			= DateTime.Now;
					InitializeDocument(ref grid);
					grid.Visible	= true;
					grid.Enabled	= true;

					// Appends empty side-list entries; the lists read from the file replace them
					// further down.
					for(int x=0; x<500; x++)
					{
						RowAttachmentContents.Add(new ArrayList());
						RowAttachments.Add(new ArrayList());
						RowLinks.Add(new ArrayList());
					}

					// Set for the duration of the load and cleared in the finally block.
					grid.IsLoading = true;
					FileDataRow_1_0 dataRow = new FileDataRow_1_0();
					stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
					BinaryFormatter formatter = new BinaryFormatter();
					formatter.Binder = new DocumentBinder();
					// Skips the version string.
					formatter.Deserialize(stream);
					// Adds rows when the stored count exceeds the grid, striping only the new
					// rows.
					int rowCount = (int)formatter.Deserialize(stream);
					if(rowCount > grid.RowCount)
					{
						int firstNewRow = grid.RowCount;
						for(int newRow = grid.RowCount; newRow < rowCount; newRow++)
						{
							InsertRequirementRow(ref grid, newRow, true);
						}
						ApplyRowStriping(ref grid, firstNewRow, grid.RowCount);
					}

					// The title cell is rebuilt from the loaded name and end date.
					projectTitle	= (string)formatter.Deserialize(stream);
					description		= (string)formatter.Deserialize(stream);
					startDate		= (DateTime)formatter.Deserialize(stream);
					endDate			= (DateTime)formatter.Deserialize(stream);
					grid[0,1].Value	= projectTitle + " - Ending:" + endDate.ToShortDateString();
					// The loaded tables replace the current ones; the drop-downs built earlier
					// still hold the previous keys until the rebuild after the row loop.
					ResourceOptions	= (Hashtable)formatter.Deserialize(stream);
					PriorityOptions	= (Hashtable)formatter.Deserialize(stream);
					TypeOptions		= (Hashtable)formatter.Deserialize(stream);
					CategoryOptions	= (Hashtable)formatter.Deserialize(stream);
					SourceOptions	= (Hashtable)formatter.Deserialize(stream);

					int indentation = 0;
					bool isParent = false;
					// Starts at 1 so the first empty record lands on row 2.
					row = 1;
					for(int read = 2; read < rowCount; read++)
					{
						dataRow = (FileDataRow_1_0)formatter.Deserialize(stream);
						// Filled records go back to their stored row; empty records, which store
						// no row, go one row after the previous; a filled row 4 followed by an
						// empty record puts that record at row 5.
						row = (dataRow._ColumnData[0].ToString().Length > 0) ? dataRow._Row : row + 1;
						// Grows the grid when a stored row lies beyond the current last row.
						while(row >= grid.RowCount)
							InsertRequirementRow(ref grid, grid.RowCount, true);
						isParent = dataRow._IsParent;
						((GridCell)grid[row,4]).IsParent = isParent;
						indentation = dataRow._Indentation;
						((GridCell)grid[row,4]).IndentLevel = indentation;

						if(dataRow._IsFlagged)
						{
							grid[row,2].MkImage				= Image.FromFile(Application.StartupPath + "/Images/img_flag.gif");
							grid[row,2].TxtImageAlignment	= ContentAlignment.MiddleCenter;
						}

						// Parents get a bold summary, the expanded tree image for their level
						// (level 1 uses tree_expanded1.gif) and expanded state; indented
						// non-parents get the matching spacer image.
						if(isParent)
						{
							Font gridFont = grid.Font;
							grid[row,4].TxtFont	= new Font(gridFont.Name, gridFont.Size, FontStyle.Bold);
							grid[row,4].MkImage	= Image.FromFile(Application.StartupPath + "/Images/tree_expanded" + indentation + ".gif");
							((GridCell)grid[row,4]).IsParent	= isParent;
							((GridCell)grid[row,4]).IsExpanded	= true;
						}
						else if(indentation > 0)
						{
							grid[row,4].MkImage	= Image.FromFile(Application.StartupPath + "/Images/tree_spacer" + indentation + ".gif");
						}

						// Restores cells from the positions listed in SaveDocument; position 10 is
						// skipped, and the date is written back as a short date string.
						if(dataRow._ColumnData[0].ToString().Length > 0)
						{
							grid[row,4].Value	= dataRow._ColumnData[0].ToString();
							grid[row,10].Value	= dataRow._ColumnData[1].ToString();
							grid[row,5].Value	= dataRow._ColumnData[2].ToString();
							grid[row,6].Value	= dataRow._ColumnData[3].ToString();
							grid[row,14].Value	= dataRow._ColumnData[4].ToString();
							grid[row,11].Value	= dataRow._ColumnData[5].ToString();
							grid[row,3].Value	= dataRow._ColumnData[6].ToString();
							grid[row,13].Value	= dataRow._ColumnData[7].ToString();
							grid[row,8].Value	= dataRow._ColumnData[8].ToString();
							grid[row,12].Value	= float.Parse(dataRow._ColumnData[9].ToString());
							grid[row,17].Value	= dataRow._ColumnData[11].ToString();
							grid[row,18].Value	= dataRow._ColumnData[12].ToString();
							grid[row,7].Value	= float.Parse(dataRow._ColumnData[13].ToString());
							grid[row,9].Value	= DateTime.Parse(dataRow._ColumnData[14].ToString()).ToShortDateString();
						}
					}

					string value = "";
					DropDownCell dropDown = null;
					// Rebuilds the resource, priority and source drop-downs of every row from the
					// loaded key lists, keeping each cell's text and re-attaching change tracking.
					for(int x=2; x<grid.RowCount; x++)
					{
						value = grid[x,8].Value.ToString();
						dropDown = new DropDownCell(typeof(string), value, ResourceOptions.Keys);
						grid[x,8] = dropDown;
						grid[x,8].ChangesMade	+= new EventHandler(OnChangedRequirement);
						grid[x,8].TrackChanges	= true;
						grid[x,8].TxtAlignment	= ContentAlignment.MiddleCenter;
						grid[x,8].TxtCellFormat	= EditOptions.HotComboBox;

						value = grid[x,5].Value.ToString();
						dropDown = new DropDownCell(typeof(string), value, PriorityOptions.Keys);
						grid[x,5] = dropDown;
						grid[x,5].ChangesMade	+= new EventHandler(OnChangedRequirement);
						grid[x,5].TrackChanges	= true;
						grid[x,5].TxtAlignment	= ContentAlignment.MiddleCenter;
						grid[x,5].TxtCellFormat	= EditOptions.HotComboBox;

						value = grid[x,6].Value.ToString();
						dropDown = new DropDownCell(typeof(string), value, SourceOptions.Keys);
						grid[x,6] = dropDown;
						grid[x,6].ChangesMade	+= new EventHandler(OnChangedRequirement);
						grid[x,6].TrackChanges	= true;
						grid[x,6].TxtAlignment	= ContentAlignment.MiddleCenter;
						grid[x,6].TxtCellFormat	= EditOptions.HotComboBox;
					}
					ApplyRowStriping(ref grid);
					// Loaded outlines start collapsed, after striping has coloured every row.
					CollapseAll();

					dataRow = (FileDataRow_1_0)formatter.Deserialize(stream);
					dataRow = (FileDataRow_1_0)formatter.Deserialize(stream);
					// The side lists are replaced wholesale by those in the file, and rows with
					// attachment names get the attachment icon.
					RowAttachments	= (ArrayList)formatter.Deserialize(stream);
					RowAttachmentContents	= (ArrayList)formatter.Deserialize(stream);
					RowLinks		= (ArrayList)formatter.Deserialize(stream);

					for(int x=0; x<RowAttachments.Count; x++)
					{
						if(((ArrayList)RowAttachments[x]).Count > 0)
							grid[x,3].MkImage = Image.FromFile(Application.StartupPath + "/Images/img_attachment.gif");
					}

					// A read failure here is absorbed, so the document still opens, keeping the
					// previous lock state and password.
					try
					{
						documentLocked		= (bool)formatter.Deserialize(stream);
						documentPassword	= (string)formatter.Deserialize(stream);
						if(documentLocked)
							LockDocument();
					}
					catch(Exception)
					{
					}
				}
				catch(FileNotFoundException exception)
				{
					MessageBox.Show(this, exception.Message, "File Open Warning");
					EventLog eventLog = new EventLog();
					eventLog.Source = "Product Designer 2003";
					eventLog.WriteEntry(exception.Message, EventLogEntryType.Error, 0);
				}
				catch(Exception exception)
				{
					MessageBox.Show(this, exception.Message, "File Open Warning");
					EventLog eventLog = new EventLog();
					eventLog.Source = "Product Designer 2003";
					eventLog.WriteEntry(exception.Message, EventLogEntryType.Error, 0);
				}
			}
			finally
			{
				// Cleared even after a failed load so later edits are tracked again.
				grid.IsLoading = false;
				try
				{
					stream.Close();
				}
				catch(Exception)
				{
				}
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// The side-list accessors index directly by grid row; setters replace the stored list
		/// object.
		/// </summary>
		public void SetRowAttachmentContents(int row, ArrayList contents)
		{
			RowAttachmentContents[row] = contents;
		}

		/// <summary>
		/// A null slot yields a new empty list that is not stored back.
		/// </summary>
		public ArrayList GetRowAttachmentContents(int row)
		{
			if(RowAttachmentContents[row] == null)
				return new ArrayList();
			return (ArrayList)RowAttachmentContents[row];
		}

		public void SetRowAttachments(int row, ArrayList attachments)
		{
			RowAttachments[row] = attachments;
		}

		public ArrayList GetRowAttachments(int row)
		{
			if(RowAttachments[row] == null)
				return new ArrayList();
			return (ArrayList)RowAttachments[row];
		}

		public void SetRowLinks(int row, ArrayList links)
		{
			RowLinks[row] = links;
		}

		public ArrayList GetRowLinks(int row)
		{
			if(RowLinks[row] == null)
				return new ArrayList();
			return (ArrayList)RowLinks[row];
		}

		/// <summary>
		/// Looks for either of two Office registry keys for the word processor under the local
		/// machine hive; when neither exists it also disables the matching menu item and toolbar
		/// button.
		/// </summary>
		public bool IsWordInstalled()
		{
			bool installed = false;
			if(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\10.0\Word") != null)
				installed = true;
			else if(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\11.0\Word") != null)
				installed = true;

			if(!installed)
			{
				menuItemSaveAsWord.Enabled = false;
				toolbarButtonExportToWord.Enabled = false;
			}
			return installed;
		}

		/// <summary>
		/// Same check for the spreadsheet program, disabling its export menu item and button when
		/// absent.
		/// </summary>
		public bool IsExcelInstalled()
		{
			bool installed = false;
			if(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\10.0\Excel") != null)
				installed = true;
			else if(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\11.0\Excel") != null)
				installed = true;

			if(!installed)
			{
				menuItemSaveAsExcel.Enabled = false;
				toolbarButtonExportToExcel.Enabled = false;
			}
			return installed;
		}

		/// <summary>
		/// Same check for the project scheduling program.
		/// </summary>
		public bool IsProjectInstalled()
		{
			bool installed = false;
			if(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\10.0\MS Project") != null)
				installed = true;
			else if(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\11.0\MS Project") != null)
				installed = true;

			if(!installed)
			{
				menuItemSaveAsMSProject.Enabled = false;
				toolbarButtonExportToMSProject.Enabled = false;
			}
			return installed;
		}

		/// <summary>
		/// Exports filled rows to a new workbook: a header row, then for each non-empty summary the
		/// row number and eight grid columns. The method first re-enters itself on the UI thread
		/// when called from the export thread.
		/// </summary>
		private void ExportToExcel()
		{
			if(InvokeRequired)
			{
				Invoke(new ThreadStart(ExportToExcel));
				return;
			}
			bool export = false;
			Excel.ApplicationClass excelApp = null;
			Excel.Workbook workbook = null;
			Excel.Sheets sheets = null;
			Excel.Worksheet worksheet = null;
			Excel.Range range = null;

			if(!IsExcelInstalled())
			{
				MessageBox.Show(this, "Unable to export requirements. Microsoft Excel is not installed on this computer.", "Warning");
				return;
			}

			saveDialog.Filter = "Microsoft Excel Files (*.xls)|*.xls";
			saveDialog.FileName = projectTitle + ".xls";
			if(saveDialog.ShowDialog(this) == DialogResult.OK)
				export = true;
			else
				return;

			if(export)
			{
				try
				{
					try
					{
						this.Cursor = Cursors.WaitCursor;
						excelApp = new Excel.ApplicationClass();
						excelApp.Visible = false;
						workbook = excelApp.Workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
						sheets = workbook.Worksheets;
						worksheet = (Excel.Worksheet)sheets[1];
						worksheet.Name = projectTitle;

						// Header order matches gridColumns below: ID, then columns 11, 4, 5, 6, 7,
						// 8, 9 and 10.
						string[] headers = { "ID", "CATEGORY", "SUMMARY", "PRIORITY", "SOURCE", "EFFORT", "RESOURCE", "CREATE DATE", "DESCRIPTION" };
						for(int col = 0; col < headers.Length; col++)
						{
							range = (Excel.Range)worksheet.Cells[1, col + 1];
							range.set_Value(Excel.XlRangeValueDataType.xlRangeValueDefault, headers[col]);
						}

						int[] gridColumns = { 11, 4, 5, 6, 7, 8, 9, 10 };
						// Worksheet rows follow grid rows, so grid row 5 lands on sheet row 5 with
						// ID 4, and skipped empty rows leave blank sheet rows.
						for(int row = 2; row < grid.RowCount; row++)
						{
							if(grid[row,4].Value.ToString().Length > 0)
							{
								range = (Excel.Range)worksheet.Cells[row, 1];
								range.set_Value(Excel.XlRangeValueDataType.xlRangeValueDefault, row - 1);
								for(int col = 0; col < gridColumns.Length; col++)
								{
									range = (Excel.Range)worksheet.Cells[row, col + 2];
									range.set_Value(Excel.XlRangeValueDataType.xlRangeValueDefault, grid[row, gridColumns[col]].Value.ToString());
								}
							}
						}

						// Saves in the normal workbook format, closes the workbook and quits the
						// hidden instance.
						workbook.SaveAs(saveDialog.FileName, Excel.XlFileFormat.xlWorkbookNormal, null, null, null, null, Excel.XlSaveAsAccessMode.xlShared, Excel.XlSaveConflictResolution.xlLocalSessionChanges, true, null, null, null);
						((Excel._Workbook)workbook).Close(null, null, null);
						excelApp.Quit();
						MessageBox.Show(this, "Export file has been created successfully.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					catch(Exception exception)
					{
						// On failure the instance is asked to quit and the error is logged; no
						// message is shown.
						try { excelApp.Quit(); } catch(Exception) { }
						EventLog eventLog = new EventLog();
						eventLog.Source = "Product Designer 2003";
						eventLog.WriteEntry(exception.Message, EventLogEntryType.Error, 0);
					}
				}
				finally
				{
					// Each release sits in its own try so a null or already released object does
					// not stop the others.
					this.Cursor = Cursors.Default;
					try { Marshal.ReleaseComObject(range); } catch(Exception) { }
					try { Marshal.ReleaseComObject(worksheet); } catch(Exception) { }
					try { Marshal.ReleaseComObject(sheets); } catch(Exception) { }
					try { Marshal.ReleaseComObject(workbook); } catch(Exception) { }
					try { Marshal.ReleaseComObject(excelApp); } catch(Exception) { }
				}
			}
		}

		/// <summary>
		/// Runs Selection.Find.Execute with match case and whole word on, searching forward with
		/// continue wrapping, with replaceText in the ReplaceWith position and the other arguments
		/// as Type.Missing; failures are only logged.
		/// </summary>
		private void FindAndReplace(Word.Find find, string findText, string replaceText)
		{
			try
			{
				find.ClearFormatting();
				object wrap = Word.WdFindWrap.wdFindContinue;
				object findWhat = findText;
				object replaceWith = replaceText;
				object matchCase = true;
				object matchWholeWord = true;
				object forward = true;
				object missing = Type.Missing;
				find.Execute(ref findWhat, ref matchCase, ref matchWholeWord, ref missing, ref missing, ref missing, ref forward, ref wrap, ref missing, ref replaceWith, ref missing, ref missing, ref missing, ref missing, ref missing);
			}
			catch(Exception exception)
			{
				EventLog eventLog = new EventLog();
				eventLog.Source = "Product Designer 2003";
				eventLog.WriteEntry(exception.Message, EventLogEntryType.Error, 0);
			}
		}

		/// <summary>
		/// Exports the outline to a document created from the template path in the PrdTemplate
		/// registry value: placeholders are searched for project name, summary and date, then
		/// summaries are typed as an outline-numbered list at the list placeholder.
		/// </summary>
		private void ExportToWord()
		{
			if(InvokeRequired)
			{
				Invoke(new ThreadStart(ExportToWord));
				return;
			}
			bool export = false;
			Word.ApplicationClass wordApp = null;
			Word.Document document = null;
			object template = null;
			object newTemplate = Type.Missing;
			object documentType = Type.Missing;
			object visible = Type.Missing;
			Word.Find find = null;

			if(!IsWordInstalled())
			{
				MessageBox.Show(this, "Unable to export requirements. Microsoft Word is not installed on this computer.", "Warning");
				return;
			}

			saveDialog.Filter = "Microsoft Word Files (*.doc)|*.doc";
			saveDialog.FileName = projectTitle + ".doc";
			if(saveDialog.ShowDialog(this) == DialogResult.OK)
				export = true;
			else
				return;

			if(export)
			{
				try
				{
					try
					{
						this.Cursor = Cursors.WaitCursor;
						RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(@"Software\ProductDesigner\Settings");
						if(registryKey != null && registryKey.GetValue("PrdTemplate") != null)
							template = (string)registryKey.GetValue("PrdTemplate");

						wordApp = new Word.ApplicationClass();
						wordApp.Visible = false;
						wordApp.Documents.Add(ref template, ref newTemplate, ref documentType, ref visible);
						document = wordApp.ActiveDocument;
						wordApp.DisplayAlerts = Word.WdAlertLevel.wdAlertsNone;

						find = wordApp.Selection.Find;
						FindAndReplace(find, "$$PROJECT_NAME$$", projectTitle);
						find = wordApp.Selection.Find;
						FindAndReplace(find, "$$PROJECT_SUMMARY_TEXT$$", description);
						find = wordApp.Selection.Find;
						FindAndReplace(find, "$$PROJECT_DATE$$", endDate.ToShortDateString());
						find = wordApp.Selection.Find;
						// The last search passes no replacement; Selection.Find moves the
						// selection onto the list placeholder, where numbering is applied and text
						// typed.
						FindAndReplace(find, "$$REQUIREMENTS_LIST$$", null);

						Word.Selection selection = wordApp.Selection;
						object templateIndex = 2;
						object continuePreviousList = true;
						object applyTo = Word.WdListApplyTo.wdListApplyToThisPointForward;
						object listBehavior = Word.WdDefaultListBehavior.wdWord9ListBehavior;
						Word.ListGallery gallery = wordApp.ListGalleries.Item(Word.WdListGalleryType.wdOutlineNumberGallery);
						// Applies the second outline-numbered template from the gallery from this
						// point forward, continuing any previous list.
						selection.Range.ListFormat.ApplyListTemplate(gallery.ListTemplates.Item(ref templateIndex), ref continuePreviousList, ref applyTo, ref listBehavior);

						int level = 0;
						int previousLevel = 0;
						string text = "";
						for(int row = 2; row < grid.RowCount; row++)
						{
							level = ((GridCell)grid[row,4]).IndentLevel;
							if(grid[row,4].Value.ToString().Length > 0)
							{
								text = grid[row,4].Value.ToString();
								if(text.Length > 0)
								{
									// A deeper row gets a single ListIndent whatever the jump,
									// while a shallower row is outdented once per level; going
									// from level 2 to 0 outdents twice.
									if(level > previousLevel)
									{
										selection.Range.ListFormat.ListIndent();
									}
									else if(level < previousLevel)
									{
										for(int steps = previousLevel - level; steps > 0; steps--)
											selection.Range.ListFormat.ListOutdent();
									}
									selection.TypeText(text);
									selection.TypeParagraph();
								}
							}
							// Updated for every row, including empty ones, so an empty row's level
							// becomes the comparison level for the next filled row.
							previousLevel = level;
						}
						// Removes the paragraph break typed after the last requirement.
						selection.TypeBackspace();

						object fileName = saveDialog.FileName;
						object fileFormat = Word.WdSaveFormat.wdFormatDocument;
						object missing = Type.Missing;
						document.SaveAs(ref fileName, ref fileFormat, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);

						object saveChanges = Word.WdSaveOptions.wdDoNotSaveChanges;
						wordApp.Quit(ref saveChanges, ref missing, ref missing);
						MessageBox.Show(this, "Export file has been created successfully.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					catch(Exception exception)
					{
						object saveChanges = Word.WdSaveOptions.wdDoNotSaveChanges;
						object missing = Type.Missing;
						try { wordApp.Quit(ref saveChanges, ref missing, ref missing); } catch(Exception) { }
						EventLog eventLog = new EventLog();
						eventLog.Source = "Product Designer 2003";
						eventLog.WriteEntry(exception.Message, EventLogEntryType.Error, 0);
					}
				}
				finally
				{
					this.Cursor = Cursors.Default;
					try { Marshal.ReleaseComObject(wordApp); } catch(Exception) { }
				}
			}
		}

		/// <summary>
		/// Exports filled rows as tasks in a new hidden project: each task is added at position row
		/// - 1, shifted one outline step when the indent level changes, and given priority,
		/// duration and notes from the row.
		/// </summary>
		private void ExportToProject()
		{
			bool export = false;
			string text = "";
			MSProject.ApplicationClass projectApp = null;
			MSProject.Project project = null;

			if(!IsProjectInstalled())
			{
				MessageBox.Show(this, "Unable to export requirements. Microsoft Project is not installed on this computer.", "Warning");
				return;
			}

			saveDialog.Filter = "Microsoft Project Files (*.mpp)|*.mpp";
			saveDialog.FileName = projectTitle + ".mpp";
			if(saveDialog.ShowDialog(this) == DialogResult.OK)
				export = true;
			else
				return;

			if(export)
			{
				try
				{
					try
					{
						this.Cursor = Cursors.WaitCursor;
						projectApp = new MSProject.ApplicationClass();
						projectApp.Visible = false;
						if(projectApp.FileNew(false, "", false, false))
						{
							project = projectApp.ActiveProject;
							MSProject.Task task;
							int level = 0;
							int previousLevel = 0;
							for(int row = 2; row < grid.RowCount; row++)
							{
								text = grid[row,4].Value.ToString();
								level = ((GridCell)grid[row,4]).IndentLevel;
								if(text != null && text.Length > 0)
								{
									task = project.Tasks.Add(text, row - 1);
									if(level > previousLevel)
										task.OutlineIndent();
									else if(level < previousLevel)
										task.OutlineOutdent();

									try
									{
										text = grid[row,5].Value.ToString();
										// Priority must parse as an int; empty or non-numeric text
										// sets 0 and logs the error.
										task.Priority = int.Parse(text);
									}
									catch(Exception exception)
									{
										task.Priority = 0;
										EventLog eventLog = new EventLog();
										eventLog.Source = "Product Designer 2003";
										eventLog.WriteEntry(exception.Message, EventLogEntryType.Error, 0);
									}

									try
									{
										text = grid[row,7].Value.ToString();
										// Duration is 480 times the effort parsed as an int, e.g.
										// "3" gives 1440; a fractional effort such as "2.5" fails
										// int.Parse and sets 0.
										task.Duration = 480 * int.Parse(text);
									}
									catch(Exception exception)
									{
										task.Duration = 0;
										EventLog eventLog = new EventLog();
										eventLog.Source = "Product Designer 2003";
										eventLog.WriteEntry(exception.Message, EventLogEntryType.Error, 0);
									}

									task.Notes = grid[row,10].Value.ToString();
								}
								previousLevel = level;
							}
						}

						// Saves as an MPP file to the chosen path and quits without saving again.
						projectApp.ActiveProject.SaveAs(saveDialog.FileName, MSProject.PjFileFormat.pjMPP, false, false, true, false, null, null, null, "MSProject.mpp", "Compare to Baseline", false, false, false, false);
						projectApp.Quit(MSProject.PjSaveType.pjDoNotSave);
						MessageBox.Show(this, "Export file has been created successfully.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					catch(Exception exception)
					{
						try { projectApp.Quit(MSProject.PjSaveType.pjDoNotSave); } catch(Exception) { }
						EventLog eventLog = new EventLog();
						eventLog.Source = "Product Designer 2003";
						eventLog.WriteEntry(exception.Message, EventLogEntryType.Error, 0);
					}
				}
				finally
				{
					this.Cursor = Cursors.Default;
					try { Marshal.ReleaseComObject(projectApp); } catch(Exception) { }
				}
			}
		}

		/// <summary>
		/// Prints one page per call from printStartRow until the next entry would pass 65 units
		/// above the bottom margin, then records the stop row and requests another page. Entries
		/// come from gridSorted when it is visible, otherwise from grid; hidden rows and empty
		/// summaries are skipped.
		/// </summary>
		private void OnPrintPage(object sender, PrintPageEventArgs e)
		{
			int indent = 0;
			int previousIndent = 0;
			bool morePages = false;
			bool isParent = false;
			string text, outline;
			float x = 50f;
			float y = 50f;
			float left = e.MarginBounds.Left;
			float top = e.MarginBounds.Top;
			float right = e.MarginBounds.Right;
			float bottom = e.MarginBounds.Bottom;
			float width = right - left;
			// Overwritten before each description is measured.
			float charsPerLine = width / 10f;
			Graphics graphics = e.Graphics;
			Font titleFont = new Font("Arial", 14f, FontStyle.Bold);
			Font textFont = new Font("Arial", 10f);
			Font boldFont = new Font("Arial", 10f, FontStyle.Bold);
			Font italicFont = new Font("Arial", 10f, FontStyle.Italic);
			StringFormat format = new StringFormat(StringFormatFlags.FitBlackBox | StringFormatFlags.NoClip);
			RectangleF bounds;
			float lines;
			long revenue;
			try
			{
				try
				{
					if(gridSorted.Visible)
					{
						x = left;
						y = top;
						graphics.DrawString(gridSorted[0,1].Value.ToString(), titleFont, Brushes.Black, x, y);
						y += 30f;
						graphics.DrawLine(Pens.Black, left, y, right, y);
						y += 20f;
						for(int row = printStartRow; row < gridSorted.RowCount; row++)
						{
							// With a bottom margin at 1050 the page ends once y reaches 985,
							// leaving room for the footer.
							if(y >= bottom - 65f)
							{
								printStartRow = row;
								morePages = true;
								break;
							}
							// Rows with zero height, such as collapsed children, do not print.
							if(gridSorted.GetRowHeight(row) > 0)
							{
								text = gridSorted[row,4].Value.ToString();
								// Summaries longer than 90 characters are cut to 90.
								if(text.Length > 90)
									text = text.Substring(0, 90);
								if(text.Length > 0)
								{
									// Sorted entries are prefixed with their copied row number;
									// indent and isParent keep their initial values in this
									// branch, so every sorted entry prints at the margin in the
									// regular font.
									text = gridSorted[row,1].Value.ToString() + ". " + text;
									x += indent * 25;
									if(gridSorted[row,2].MkImage != null)
									{
										graphics.DrawImage(gridSorted[row,2].MkImage, x, y);
										x += 20f;
									}
									else
										x += 20f;

									bounds = new RectangleF(x, y, width, 30f);
									if(isParent)
										graphics.DrawString(text, boldFont, Brushes.Black, bounds, format);
									else
										graphics.DrawString(text, textFont, Brushes.Black, bounds, format);
									y += 20f;

									// Moves the detail lines past the number prefix by its digit
									// count; row 12 shows 11, which has two digits, so x moves 23
									// units.
									if(row - 1 > 99)
										x += 31f;
									else if(row - 1 > 9)
										x += 23f;
									else
										x += 15f;

									text = gridSorted[row,10].Value.ToString();
									if(text.Length > 0)
									{
										// Estimates lines with the font size as the average
										// character width: 600 units of room gives 60 characters,
										// so a 130-character description takes (130 + 59) / 60 = 3
										// lines, 45 units high.
										charsPerLine = (right - x) / textFont.Size;
										lines = (text.Length + (int)charsPerLine - 1) / (int)charsPerLine;
										bounds = new RectangleF(x, y, width, lines * 15f);
										graphics.DrawString(text, italicFont, Brushes.Black, bounds, format);
										y += lines * 15f;
									}

									text = gridSorted[row,5].Value.ToString();
									if(text.Length > 0)
										graphics.DrawString("Priority: " + text, textFont, Brushes.Gray, x, y, format);
									else
										graphics.DrawString("Priority: (None)", textFont, Brushes.Gray, x, y, format);

									text = gridSorted[row,6].Value.ToString();
									if(text.Length > 0)
										graphics.DrawString("Source: " + text, textFont, Brushes.Gray, x + 100f, y, format);
									else
										graphics.DrawString("Source: (None)", textFont, Brushes.Gray, x + 100f, y, format);

									text = gridSorted[row,7].Value.ToString();
									// Effort values starting with "0", such as "0", are not
									// printed.
									if(text.Length > 0 && !text.StartsWith("0"))
										graphics.DrawString("Effort: " + text + " Days", textFont, Brushes.Gray, x + 270f, y, format);

									text = gridSorted[row,12].Value.ToString();
									if(text.Length > 0 && !text.StartsWith("0"))
									{
										// Revenue prints as whole currency in the current culture,
										// e.g. 15000 as "$15,000" under United States settings.
										revenue = long.Parse(text);
										text = string.Format("{0:c0}", revenue);
										graphics.DrawString("Attached Revenue: " + text, textFont, Brushes.Gray, x + 425f, y, format);
									}
									y += 30f;
									x = left;
								}
							}
						}
					}
					else
					{
						x = left;
						y = top;
						graphics.DrawString(grid[0,1].Value.ToString(), titleFont, Brushes.Black, x, y);
						y += 30f;
						graphics.DrawLine(Pens.Black, left, y, right, y);
						y += 20f;
						for(int row = printStartRow; row < grid.RowCount; row++)
						{
							if(y >= bottom - 65f)
							{
								printStartRow = row;
								morePages = true;
								break;
							}
							if(grid.GetRowHeight(row) > 0)
							{
								text = grid[row,4].Value.ToString();
								if(text.Length > 90)
									text = text.Substring(0, 90);
								indent = ((GridCell)grid[row,4]).IndentLevel;
								isParent = ((GridCell)grid[row,4]).IsParent;
								if(text.Length > 0)
								{
									// When the level goes back up, counters for deeper levels
									// reset; the counter at this level then increases and non-zero
									// counters are joined with dots. Levels 0, 1, 1, 0 print as
									// "1", "1.1", "1.2", "2".
									if(indent < previousIndent)
									{
										for(int level = indent + 1; level < outlineCounters.Count; level++)
											outlineCounters[level] = 0;
									}
									outlineCounters[indent] = (int)outlineCounters[indent] + 1;
									outline = "";
									previousIndent = indent;
									foreach(int counter in outlineCounters)
									{
										if(counter > 0)
											outline = outline + counter + ".";
									}
									// Drops the trailing dot left by the join.
									outline = outline.Substring(0, outline.Length - 1);
									text = outline + " " + text;

									// Each indent level shifts the entry 25 units right.
									x += indent * 25;
									if(grid[row,2].MkImage != null)
									{
										graphics.DrawImage(grid[row,2].MkImage, x, y);
										x += 20f;
									}
									else
										x += 20f;

									bounds = new RectangleF(x, y, width, 30f);
									if(isParent)
										graphics.DrawString(text, boldFont, Brushes.Black, bounds, format);
									else
										graphics.DrawString(text, textFont, Brushes.Black, bounds, format);
									y += 20f;

									if(row - 1 > 99)
										x += 31f;
									else if(row - 1 > 9)
										x += 23f;
									else
										x += 15f;

									text = grid[row,10].Value.ToString();
									if(text.Length > 0)
									{
										charsPerLine = (right - x) / textFont.Size;
										lines = (text.Length + (int)charsPerLine - 1) / (int)charsPerLine;
										bounds = new RectangleF(x, y, width, lines * 15f);
										graphics.DrawString(text, italicFont, Brushes.Black, bounds, format);
										y += lines * 15f;
									}

									text = grid[row,5].Value.ToString();
									if(text.Length > 0)
										graphics.DrawString("Priority: " + text, textFont, Brushes.Gray, x, y, format);
									else
										graphics.DrawString("Priority: (None)", textFont, Brushes.Gray, x, y, format);

									text = grid[row,6].Value.ToString();
									if(text.Length > 0)
										graphics.DrawString("Source: " + text, textFont, Brushes.Gray, x + 100f, y, format);
									else
										graphics.DrawString("Source: (None)", textFont, Brushes.Gray, x + 100f, y, format);

									text = grid[row,7].Value.ToString();
									if(text.Length > 0 && !text.StartsWith("0"))
										graphics.DrawString("Effort: " + text + " Days", textFont, Brushes.Gray, x + 270f, y, format);

									text = grid[row,12].Value.ToString();
									if(text.Length > 0 && !text.StartsWith("0"))
									{
										revenue = long.Parse(text);
										text = string.Format("{0:c0}", revenue);
										graphics.DrawString("Attached Revenue: " + text, textFont, Brushes.Gray, x + 425f, y, format);
									}
									y += 30f;
									x = left;
								}
							}
						}
					}

					// Footer: a rule 20 units above the bottom margin with the page number and
					// today's date under it.
					y = bottom - 20f;
					graphics.DrawLine(Pens.Black, left, y, right, y);
					y = bottom - 15f;
					graphics.DrawString("Page: " + printPageNumber + "   [" + DateTime.Now.ToShortDateString() + "]", boldFont, Brushes.Black, x, y + 5f);
				}
				catch(Exception exception)
				{
					MessageBox.Show(this, exception.Message);
					EventLog eventLog = new EventLog();
					eventLog.Source = "Product Designer 2003";
					eventLog.WriteEntry(exception.Message, EventLogEntryType.Error, 0);
				}
			}
			finally
			{
				// After the last page, the start row, page number and outline counters reset, so a
				// print after a preview starts from the first row again.
				e.HasMorePages = morePages;
				if(morePages)
				{
					printPageNumber++;
				}
				else
				{
					printStartRow = 2;
					printPageNumber = 1;
					for(int level = 0; level < 10; level++)
						outlineCounters[level] = 0;
				}
			}
		}

		public void ReleasePrintResources()
		{
		}

		/// <summary>
		/// Reads File1 to File4 from the settings key, showing each found path's file name in its
		/// menu item and adding the path to recentFiles in that order.
		/// </summary>
		private void LoadRecentFiles()
		{
			string fileName;
			RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(@"Software\ProductDesigner\Settings");
			recentFiles.Clear();

			fileName = (string)registryKey.GetValue("File1");
			if(fileName != null)
			{
				menuItemFile1.Text = fileName.Substring(fileName.LastIndexOf("\\") + 1);
				menuItemFile1.Visible = true;
				recentFiles.Add(fileName);
			}
			fileName = (string)registryKey.GetValue("File2");
			if(fileName != null)
			{
				menuItemFile2.Text = fileName.Substring(fileName.LastIndexOf("\\") + 1);
				menuItemFile2.Visible = true;
				recentFiles.Add(fileName);
			}
			fileName = (string)registryKey.GetValue("File3");
			if(fileName != null)
			{
				menuItemFile3.Text = fileName.Substring(fileName.LastIndexOf("\\") + 1);
				menuItemFile3.Visible = true;
				recentFiles.Add(fileName);
			}
			fileName = (string)registryKey.GetValue("File4");
			if(fileName != null)
			{
				menuItemFile4.Text = fileName.Substring(fileName.LastIndexOf("\\") + 1);
				menuItemFile4.Visible = true;
				recentFiles.Add(fileName);
			}
		}

		/// <summary>
		/// Puts a new path at the front by shifting entries right, then writes positions 0 to 3 to
		/// the registry; paths already listed keep their place. With [a, b] and new path c the list
		/// becomes [c, a, b], File1 to File3 are written, and the missing position 3 throws into
		/// the empty catch.
		/// </summary>
		private void AddRecentFile(string fileName)
		{
			try
			{
				if(!recentFiles.Contains(fileName))
				{
					recentFiles.Add("");
					for(int x = recentFiles.Count - 1; x > 0; x--)
						recentFiles[x] = recentFiles[x - 1];
					recentFiles[0] = fileName;

					RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(@"Software\ProductDesigner\Settings");
					registryKey.SetValue("File1", recentFiles[0]);
					registryKey.SetValue("File2", recentFiles[1]);
					registryKey.SetValue("File3", recentFiles[2]);
					registryKey.SetValue("File4", recentFiles[3]);
				}
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Callback for the update popup; state is not read, and the page address carries
		/// ProductVersion.
		/// </summary>
		protected void OpenUpdatesPage(object state)
		{
			Process.Start("Iexplore.exe", "http://www.quabevia.example/updates.htm#ver=" + ProductVersion);
		}

		/// <summary>
		/// Checks for a newer version at most once per 15 days: the first run only stores the
		/// current ticks, and a later run more than 15 whole days on queries the update client,
		/// shows a popup when one is available and stores new ticks.
		/// </summary>
		public void CheckForUpdates()
		{
			try
			{
				RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(@"Software\ProductDesigner\Settings");
				if(registryKey.GetValue("LastChecked") != null)
				{
					// RegistryKey.SetValue stores a long as a string, which is why the value is
					// read back with a string cast and long.Parse.
					long ticks = long.Parse((string)registryKey.GetValue("LastChecked"));
					DateTime lastChecked = new DateTime(ticks);
					TimeSpan elapsed = DateTime.Now.Subtract(lastChecked);
					if(elapsed.Days > 15)
					{
						AutoUpdateClient updateClient = new AutoUpdateClient();
						if(updateClient.IsUpdateAvailable(ProductVersion))
						{
							PopupManager popup = new PopupManager(components);
							popup.Show("A new version of Product Designer 2003 is available.", this, new DataCallback(OpenUpdatesPage), null);
						}
						registryKey.SetValue("LastChecked", DateTime.Now.Ticks);
					}
				}
				else
				{
					registryKey.SetValue("LastChecked", DateTime.Now.Ticks);
				}
			}
			catch(Exception)
			{
			}
		}
		#endregion
	}
}
