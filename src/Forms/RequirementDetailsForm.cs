/*
 * Edits one requirement's details across five tabs: general fields, estimates, notes, file
 * attachments held in memory as byte arrays, and web links. SetLookupTables fills the priority and
 * source drop-downs. The caller sets properties, shows the dialog and, after OK, reads them back.
 * Attachment names and contents are parallel lists aligned by index with the attachment list box.
 * The URL list mirrors its list box the same way.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Requirements.Forms
{
	public class RequirementDetailsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabDetails;
		private System.Windows.Forms.TabPage tabGeneral;
		private System.Windows.Forms.TabPage tabEstimates;
		private System.Windows.Forms.TabPage tabNotes;
		private System.Windows.Forms.TabPage tabAttachments;
		private System.Windows.Forms.TabPage tabLinks;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox txtSummary;
		private System.Windows.Forms.ComboBox cboPriority;
		private System.Windows.Forms.ComboBox cboSource;
		private System.Windows.Forms.TextBox txtStatus;
		private System.Windows.Forms.DateTimePicker dtpDateEntered;
		private System.Windows.Forms.CheckBox chkApproved;
		private System.Windows.Forms.TextBox txtEffort;
		private System.Windows.Forms.TextBox txtRevenue;
		private System.Windows.Forms.TextBox txtDescription;
		private System.Windows.Forms.ListBox lstAttachments;
		private System.Windows.Forms.Button btnAddAttachment;
		private System.Windows.Forms.Button btnRemoveAttachment;
		private System.Windows.Forms.Button btnSaveAttachment;
		private System.Windows.Forms.TextBox txtUrl;
		private System.Windows.Forms.Button btnAddUrl;
		private System.Windows.Forms.ListBox lstUrls;
		private System.Windows.Forms.Button btnRemoveUrl;
		private System.Windows.Forms.Button btnOpenUrl;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// Index i here, in attachmentContents and in lstAttachments.Items all refer to the same
		/// attachment; remove and save rely on this.
		/// </summary>
		private ArrayList attachmentNames = new ArrayList();
		private ArrayList attachmentContents = new ArrayList();
		private ArrayList webReferenceUrls = new ArrayList();

		public RequirementDetailsForm()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.tabDetails = new System.Windows.Forms.TabControl();
			this.tabGeneral = new System.Windows.Forms.TabPage();
			this.tabEstimates = new System.Windows.Forms.TabPage();
			this.tabNotes = new System.Windows.Forms.TabPage();
			this.tabAttachments = new System.Windows.Forms.TabPage();
			this.tabLinks = new System.Windows.Forms.TabPage();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.txtSummary = new System.Windows.Forms.TextBox();
			this.cboPriority = new System.Windows.Forms.ComboBox();
			this.cboSource = new System.Windows.Forms.ComboBox();
			this.txtStatus = new System.Windows.Forms.TextBox();
			this.dtpDateEntered = new System.Windows.Forms.DateTimePicker();
			this.chkApproved = new System.Windows.Forms.CheckBox();
			this.txtEffort = new System.Windows.Forms.TextBox();
			this.txtRevenue = new System.Windows.Forms.TextBox();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.lstAttachments = new System.Windows.Forms.ListBox();
			this.btnAddAttachment = new System.Windows.Forms.Button();
			this.btnRemoveAttachment = new System.Windows.Forms.Button();
			this.btnSaveAttachment = new System.Windows.Forms.Button();
			this.txtUrl = new System.Windows.Forms.TextBox();
			this.btnAddUrl = new System.Windows.Forms.Button();
			this.lstUrls = new System.Windows.Forms.ListBox();
			this.btnRemoveUrl = new System.Windows.Forms.Button();
			this.btnOpenUrl = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tabDetails.SuspendLayout();
			this.SuspendLayout();
			//
			// tabDetails
			//
			this.tabDetails.Controls.Add(this.tabGeneral);
			this.tabDetails.Controls.Add(this.tabEstimates);
			this.tabDetails.Controls.Add(this.tabNotes);
			this.tabDetails.Controls.Add(this.tabAttachments);
			this.tabDetails.Controls.Add(this.tabLinks);
			this.tabDetails.Location = new System.Drawing.Point(8, 8);
			this.tabDetails.Name = "tabDetails";
			this.tabDetails.Size = new System.Drawing.Size(384, 272);
			this.tabDetails.TabIndex = 0;
			//
			// tabGeneral
			//
			this.tabGeneral.Controls.Add(this.label1);
			this.tabGeneral.Controls.Add(this.txtSummary);
			this.tabGeneral.Controls.Add(this.label2);
			this.tabGeneral.Controls.Add(this.cboPriority);
			this.tabGeneral.Controls.Add(this.label3);
			this.tabGeneral.Controls.Add(this.cboSource);
			this.tabGeneral.Controls.Add(this.label4);
			this.tabGeneral.Controls.Add(this.txtStatus);
			this.tabGeneral.Controls.Add(this.label5);
			this.tabGeneral.Controls.Add(this.dtpDateEntered);
			this.tabGeneral.Controls.Add(this.chkApproved);
			this.tabGeneral.Name = "tabGeneral";
			this.tabGeneral.Text = "General";
			//
			// label1
			//
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 16);
			this.label1.Text = "Summary:";
			//
			// txtSummary
			//
			this.txtSummary.Location = new System.Drawing.Point(8, 24);
			this.txtSummary.Multiline = true;
			this.txtSummary.Name = "txtSummary";
			this.txtSummary.Size = new System.Drawing.Size(360, 56);
			this.txtSummary.TabIndex = 1;
			//
			// label2
			//
			this.label2.Location = new System.Drawing.Point(8, 90);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 16);
			this.label2.Text = "Priority:";
			//
			// cboPriority
			//
			this.cboPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPriority.Location = new System.Drawing.Point(96, 88);
			this.cboPriority.Name = "cboPriority";
			this.cboPriority.Size = new System.Drawing.Size(120, 21);
			this.cboPriority.Sorted = true;
			this.cboPriority.TabIndex = 2;
			//
			// label3
			//
			this.label3.Location = new System.Drawing.Point(8, 118);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(88, 16);
			this.label3.Text = "Source:";
			//
			// cboSource
			//
			this.cboSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSource.Location = new System.Drawing.Point(96, 116);
			this.cboSource.Name = "cboSource";
			this.cboSource.Size = new System.Drawing.Size(160, 21);
			this.cboSource.Sorted = true;
			this.cboSource.TabIndex = 3;
			//
			// label4
			//
			this.label4.Location = new System.Drawing.Point(8, 146);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(88, 16);
			this.label4.Text = "Status:";
			//
			// txtStatus
			//
			this.txtStatus.Location = new System.Drawing.Point(96, 144);
			this.txtStatus.Name = "txtStatus";
			this.txtStatus.Size = new System.Drawing.Size(160, 20);
			this.txtStatus.TabIndex = 4;
			//
			// label5
			//
			this.label5.Location = new System.Drawing.Point(8, 174);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(88, 16);
			this.label5.Text = "Date entered:";
			//
			// dtpDateEntered
			//
			this.dtpDateEntered.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpDateEntered.Location = new System.Drawing.Point(96, 172);
			this.dtpDateEntered.Name = "dtpDateEntered";
			this.dtpDateEntered.Size = new System.Drawing.Size(120, 20);
			this.dtpDateEntered.TabIndex = 5;
			//
			// chkApproved
			//
			this.chkApproved.Location = new System.Drawing.Point(96, 200);
			this.chkApproved.Name = "chkApproved";
			this.chkApproved.Size = new System.Drawing.Size(120, 20);
			this.chkApproved.TabIndex = 6;
			this.chkApproved.Text = "Approved";
			//
			// tabEstimates
			//
			this.tabEstimates.Controls.Add(this.label6);
			this.tabEstimates.Controls.Add(this.txtEffort);
			this.tabEstimates.Controls.Add(this.label7);
			this.tabEstimates.Controls.Add(this.txtRevenue);
			this.tabEstimates.Name = "tabEstimates";
			this.tabEstimates.Text = "Estimates";
			//
			// label6
			//
			this.label6.Location = new System.Drawing.Point(8, 12);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(88, 16);
			this.label6.Text = "Effort:";
			//
			// txtEffort
			//
			this.txtEffort.Location = new System.Drawing.Point(96, 10);
			this.txtEffort.Name = "txtEffort";
			this.txtEffort.Size = new System.Drawing.Size(100, 20);
			this.txtEffort.TabIndex = 1;
			//
			// label7
			//
			this.label7.Location = new System.Drawing.Point(8, 40);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(88, 16);
			this.label7.Text = "Revenue:";
			//
			// txtRevenue
			//
			this.txtRevenue.Location = new System.Drawing.Point(96, 38);
			this.txtRevenue.Name = "txtRevenue";
			this.txtRevenue.Size = new System.Drawing.Size(100, 20);
			this.txtRevenue.TabIndex = 2;
			//
			// tabNotes
			//
			this.tabNotes.Controls.Add(this.txtDescription);
			this.tabNotes.Name = "tabNotes";
			this.tabNotes.Text = "Notes";
			//
			// txtDescription
			//
			this.txtDescription.AcceptsReturn = true;
			this.txtDescription.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtDescription.Multiline = true;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtDescription.TabIndex = 0;
			//
			// tabAttachments
			//
			this.tabAttachments.Controls.Add(this.lstAttachments);
			this.tabAttachments.Controls.Add(this.btnAddAttachment);
			this.tabAttachments.Controls.Add(this.btnRemoveAttachment);
			this.tabAttachments.Controls.Add(this.btnSaveAttachment);
			this.tabAttachments.Name = "tabAttachments";
			this.tabAttachments.Text = "File Attachments";
			//
			// lstAttachments
			//
			this.lstAttachments.Location = new System.Drawing.Point(8, 8);
			this.lstAttachments.Name = "lstAttachments";
			this.lstAttachments.Size = new System.Drawing.Size(272, 225);
			this.lstAttachments.TabIndex = 0;
			//
			// btnAddAttachment
			//
			this.btnAddAttachment.Location = new System.Drawing.Point(288, 8);
			this.btnAddAttachment.Name = "btnAddAttachment";
			this.btnAddAttachment.Size = new System.Drawing.Size(80, 23);
			this.btnAddAttachment.TabIndex = 1;
			this.btnAddAttachment.Text = "Add...";
			this.btnAddAttachment.Click += new System.EventHandler(this.btnAddAttachment_Click);
			//
			// btnRemoveAttachment
			//
			this.btnRemoveAttachment.Location = new System.Drawing.Point(288, 40);
			this.btnRemoveAttachment.Name = "btnRemoveAttachment";
			this.btnRemoveAttachment.Size = new System.Drawing.Size(80, 23);
			this.btnRemoveAttachment.TabIndex = 2;
			this.btnRemoveAttachment.Text = "Remove";
			this.btnRemoveAttachment.Click += new System.EventHandler(this.btnRemoveAttachment_Click);
			//
			// btnSaveAttachment
			//
			this.btnSaveAttachment.Location = new System.Drawing.Point(288, 72);
			this.btnSaveAttachment.Name = "btnSaveAttachment";
			this.btnSaveAttachment.Size = new System.Drawing.Size(80, 23);
			this.btnSaveAttachment.TabIndex = 3;
			this.btnSaveAttachment.Text = "Save As...";
			this.btnSaveAttachment.Click += new System.EventHandler(this.btnSaveAttachment_Click);
			//
			// tabLinks
			//
			this.tabLinks.Controls.Add(this.txtUrl);
			this.tabLinks.Controls.Add(this.btnAddUrl);
			this.tabLinks.Controls.Add(this.lstUrls);
			this.tabLinks.Controls.Add(this.btnRemoveUrl);
			this.tabLinks.Controls.Add(this.btnOpenUrl);
			this.tabLinks.Name = "tabLinks";
			this.tabLinks.Text = "Web Hyperlinks";
			//
			// txtUrl
			//
			this.txtUrl.Location = new System.Drawing.Point(8, 9);
			this.txtUrl.Name = "txtUrl";
			this.txtUrl.Size = new System.Drawing.Size(272, 20);
			this.txtUrl.TabIndex = 0;
			//
			// btnAddUrl
			//
			this.btnAddUrl.Location = new System.Drawing.Point(288, 8);
			this.btnAddUrl.Name = "btnAddUrl";
			this.btnAddUrl.Size = new System.Drawing.Size(80, 23);
			this.btnAddUrl.TabIndex = 1;
			this.btnAddUrl.Text = "Add";
			this.btnAddUrl.Click += new System.EventHandler(this.btnAddUrl_Click);
			//
			// lstUrls
			//
			this.lstUrls.Location = new System.Drawing.Point(8, 40);
			this.lstUrls.Name = "lstUrls";
			this.lstUrls.Size = new System.Drawing.Size(272, 199);
			this.lstUrls.TabIndex = 2;
			this.lstUrls.DoubleClick += new System.EventHandler(this.btnOpenUrl_Click);
			//
			// btnRemoveUrl
			//
			this.btnRemoveUrl.Location = new System.Drawing.Point(288, 40);
			this.btnRemoveUrl.Name = "btnRemoveUrl";
			this.btnRemoveUrl.Size = new System.Drawing.Size(80, 23);
			this.btnRemoveUrl.TabIndex = 3;
			this.btnRemoveUrl.Text = "Remove";
			this.btnRemoveUrl.Click += new System.EventHandler(this.btnRemoveUrl_Click);
			//
			// btnOpenUrl
			//
			this.btnOpenUrl.Location = new System.Drawing.Point(288, 72);
			this.btnOpenUrl.Name = "btnOpenUrl";
			this.btnOpenUrl.Size = new System.Drawing.Size(80, 23);
			this.btnOpenUrl.TabIndex = 4;
			this.btnOpenUrl.Text = "Open";
			this.btnOpenUrl.Click += new System.EventHandler(this.btnOpenUrl_Click);
			//
			// btnOK
			//
			this.btnOK.Location = new System.Drawing.Point(232, 288);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(317, 288);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			//
			// RequirementDetailsForm
			//
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(400, 320);
			this.Controls.Add(this.tabDetails);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RequirementDetailsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Requirement Details";
			this.tabDetails.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Properties
		public string Summary
		{
			get { return txtSummary.Text; }
			set { txtSummary.Text = value; }
		}

		public string Description
		{
			get { return txtDescription.Text; }
			set { txtDescription.Text = value; }
		}

		public string Priority
		{
			get { return cboPriority.Text; }
			set { SelectItem(cboPriority, value); }
		}

		public string Source
		{
			get { return cboSource.Text; }
			set { SelectItem(cboSource, value); }
		}

		public string Status
		{
			get { return txtStatus.Text; }
			set { txtStatus.Text = value; }
		}

		public bool Approved
		{
			get { return chkApproved.Checked; }
			set { chkApproved.Checked = value; }
		}

		public float Effort
		{
			// Parses with the current culture and throws on non-numeric text, which btnOK_Click
			// checks before allowing OK.
			get { return float.Parse(txtEffort.Text); }
			set { txtEffort.Text = value.ToString(); }
		}

		public float Revenue
		{
			get { return float.Parse(txtRevenue.Text); }
			set { txtRevenue.Text = value.ToString(); }
		}

		public DateTime DateEntered
		{
			get { return dtpDateEntered.Value; }
			set { dtpDateEntered.Value = value; }
		}

		public ArrayList AttachmentNames
		{
			get { return attachmentNames; }
			set
			{
				// Copies the caller's list, so dialog edits reach the caller only when read back.
				// The list box is appended to without clearing.
				attachmentNames = new ArrayList(value);
				lstAttachments.Items.AddRange(attachmentNames.ToArray());
			}
		}

		public ArrayList AttachmentContents
		{
			get { return attachmentContents; }
			// Must match AttachmentNames in count and order, since one list-box index picks from
			// both.
			set { attachmentContents = new ArrayList(value); }
		}

		public ArrayList WebReferenceUrls
		{
			get { return webReferenceUrls; }
			set
			{
				webReferenceUrls = new ArrayList(value);
				lstUrls.Items.AddRange(webReferenceUrls.ToArray());
			}
		}

		public bool IsLocked
		{
			get { return txtSummary.ReadOnly; }
			set
			{
				// Locking leaves Save As and Open enabled, so attachments and links can still be
				// viewed. The getter reflects only the summary box.
				foreach(TextBoxBase box in new TextBoxBase[] { txtSummary, txtStatus, txtEffort, txtRevenue, txtDescription, txtUrl })
					box.ReadOnly = value;
				foreach(Control control in new Control[] { cboPriority, cboSource, dtpDateEntered, chkApproved, btnAddAttachment, btnRemoveAttachment, btnAddUrl, btnRemoveUrl })
					control.Enabled = !value;
			}
		}

		/// <summary>
		/// Indexes tabs in the order General, Estimates, Notes, File Attachments, Web Hyperlinks.
		/// </summary>
		public int SelectedTab
		{
			get { return tabDetails.SelectedIndex; }
			set { tabDetails.SelectedIndex = value; }
		}
		#endregion

		public void SetLookupTables(ref Hashtable resources, ref Hashtable priorities, ref Hashtable types, ref Hashtable categories, ref Hashtable sources)
		{
			foreach(string key in priorities.Keys)
				cboPriority.Items.Add(key);
			foreach(string key in sources.Keys)
				cboSource.Items.Add(key);
		}

		private void SelectItem(ComboBox box, string value)
		{
			// A non-empty value missing from the list is added so it can be shown. An empty value
			// gives index -1, clearing the selection.
			if(value.Length > 0 && box.Items.IndexOf(value) < 0)
				box.Items.Add(value);
			box.SelectedIndex = box.Items.IndexOf(value);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Parses only to validate; on failure DialogResult stays unset and the dialog
				// stays open.
				float.Parse(txtEffort.Text);
				float.Parse(txtRevenue.Text);
				this.DialogResult = DialogResult.OK;
			}
			catch(Exception)
			{
				MessageBox.Show(this, "Effort and revenue must be numbers.", "Product Designer");
			}
		}

		private void btnAddAttachment_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openDialog = new OpenFileDialog();
			if(openDialog.ShowDialog(this) == DialogResult.OK)
			{
				// Reads the file into an array sized from the stream length, and keeps only the
				// file name, without its path.
				FileStream stream = new FileStream(openDialog.FileName, FileMode.Open, FileAccess.Read);
				byte[] contents = new byte[stream.Length];
				stream.Read(contents, 0, contents.Length);
				stream.Close();
				string name = Path.GetFileName(openDialog.FileName);
				attachmentNames.Add(name);
				attachmentContents.Add(contents);
				lstAttachments.Items.Add(name);
			}
		}

		private void btnRemoveAttachment_Click(object sender, System.EventArgs e)
		{
			int index = lstAttachments.SelectedIndex;
			if(index >= 0)
			{
				// Removes the same index from both lists and the list box to keep them aligned.
				attachmentNames.RemoveAt(index);
				attachmentContents.RemoveAt(index);
				lstAttachments.Items.RemoveAt(index);
			}
		}

		private void btnSaveAttachment_Click(object sender, System.EventArgs e)
		{
			int index = lstAttachments.SelectedIndex;
			if(index < 0)
				return;
			SaveFileDialog saveDialog = new SaveFileDialog();
			saveDialog.FileName = (string)attachmentNames[index];
			if(saveDialog.ShowDialog(this) == DialogResult.OK)
			{
				byte[] contents = (byte[])attachmentContents[index];
				// FileMode.Create replaces an existing file, after the dialog's overwrite prompt.
				FileStream stream = new FileStream(saveDialog.FileName, FileMode.Create);
				stream.Write(contents, 0, contents.Length);
				stream.Close();
			}
		}

		private void btnAddUrl_Click(object sender, System.EventArgs e)
		{
			// Any non-empty text is added as typed, duplicates included.
			if(txtUrl.Text.Length > 0)
			{
				webReferenceUrls.Add(txtUrl.Text);
				lstUrls.Items.Add(txtUrl.Text);
			}
		}

		private void btnRemoveUrl_Click(object sender, System.EventArgs e)
		{
			int index = lstUrls.SelectedIndex;
			if(index >= 0)
			{
				webReferenceUrls.RemoveAt(index);
				lstUrls.Items.RemoveAt(index);
			}
		}

		private void btnOpenUrl_Click(object sender, System.EventArgs e)
		{
			// Also runs on double-click; passes the selected text to Iexplore.exe as its argument.
			if(lstUrls.SelectedIndex >= 0)
				Process.Start("Iexplore.exe", (string)lstUrls.SelectedItem);
		}
	}
}
