/*
 * Lists the .prt files of the Templates folder beside the executable, sorted and without
 * extensions, and exposes the picked name through TemplateName. OK, Enter or a double-click on a
 * selected item ends the dialog with DialogResult.OK.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Requirements.Forms
{
	public class TemplateSelectionForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelTemplates;
		private System.Windows.Forms.ListBox listTemplates;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public string TemplateName
		{
			get
			{
				return (string)listTemplates.SelectedItem;
			}
		}

		public TemplateSelectionForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.labelTemplates = new System.Windows.Forms.Label();
			this.listTemplates = new System.Windows.Forms.ListBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelTemplates
			// 
			this.labelTemplates.Location = new System.Drawing.Point(8, 8);
			this.labelTemplates.Name = "labelTemplates";
			this.labelTemplates.Size = new System.Drawing.Size(272, 16);
			this.labelTemplates.TabIndex = 0;
			this.labelTemplates.Text = "Choose a template for the new document:";
			// 
			// listTemplates
			// 
			this.listTemplates.Location = new System.Drawing.Point(8, 28);
			this.listTemplates.Name = "listTemplates";
			this.listTemplates.Size = new System.Drawing.Size(272, 160);
			this.listTemplates.Sorted = true;
			this.listTemplates.TabIndex = 1;
			this.listTemplates.DoubleClick += new System.EventHandler(this.OnDoubleClick);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(124, 196);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(205, 196);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// TemplateSelectionForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(288, 228);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.listTemplates);
			this.Controls.Add(this.labelTemplates);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TemplateSelectionForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "New Document";
			this.Load += new System.EventHandler(this.OnLoad);
			this.ResumeLayout(false);
		}

		private void OnLoad(object sender, System.EventArgs e)
		{
			foreach(string file in Directory.GetFiles(Application.StartupPath + "/Templates", "*.prt"))
				listTemplates.Items.Add(Path.GetFileNameWithoutExtension(file));
			if(listTemplates.Items.Count > 0)
				listTemplates.SelectedIndex = 0;
			// An empty folder leaves OK disabled, so only Cancel can close the dialog.
			btnOK.Enabled = listTemplates.Items.Count > 0;
		}

		private void OnDoubleClick(object sender, System.EventArgs e)
		{
			// A double-click on empty space with nothing selected is ignored, so TemplateName is
			// never null after OK.
			if(listTemplates.SelectedItem != null)
				DialogResult = DialogResult.OK;
		}
	}
}
