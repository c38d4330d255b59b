/*
 * Shows a getting-started guide. Its checkbox state is stored as "True" or "False" under the
 * current user's registry key.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Requirements.Forms
{
	public class QuickStartForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelSteps;
		private System.Windows.Forms.CheckBox chkShowAtStartup;
		private System.Windows.Forms.Button btnClose;

		public QuickStartForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelSteps = new System.Windows.Forms.Label();
			this.chkShowAtStartup = new System.Windows.Forms.CheckBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font("Arial", 10f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitle.Location = new System.Drawing.Point(8, 8);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(344, 20);
			this.labelTitle.TabIndex = 0;
			this.labelTitle.Text = "Getting started with Product Designer 2003";
			// 
			// labelSteps
			// 
			this.labelSteps.Location = new System.Drawing.Point(8, 36);
			this.labelSteps.Name = "labelSteps";
			this.labelSteps.Size = new System.Drawing.Size(344, 120);
			this.labelSteps.TabIndex = 1;
			this.labelSteps.Text = "1. Click a row under Requirement Description and type a requirement.\n"
				+ "2. Press Insert to add a row; use Indent on the toolbar to make a requirement part of the one above it.\n"
				+ "3. Double-click a requirement or press Details to enter its priority, effort, notes, attachments and links.\n"
				+ "4. Choose File > Save to keep your requirements in a document.";
			// 
			// chkShowAtStartup
			// 
			this.chkShowAtStartup.Location = new System.Drawing.Point(8, 164);
			this.chkShowAtStartup.Name = "chkShowAtStartup";
			this.chkShowAtStartup.Size = new System.Drawing.Size(200, 24);
			this.chkShowAtStartup.TabIndex = 2;
			this.chkShowAtStartup.Text = "Show at startup";
			this.chkShowAtStartup.CheckedChanged += new System.EventHandler(this.OnShowAtStartupChanged);
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(277, 164);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.OnClose);
			// 
			// QuickStartForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(360, 196);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.chkShowAtStartup);
			this.Controls.Add(this.labelSteps);
			this.Controls.Add(this.labelTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "QuickStartForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Quick Start";
			this.Load += new System.EventHandler(this.OnLoad);
			this.ResumeLayout(false);
		}

		private void OnLoad(object sender, System.EventArgs e)
		{
			// CreateSubKey opens the key or creates it. A missing value counts as checked, so the
			// guide shows by default.
			object value = Registry.CurrentUser.CreateSubKey(@"Software\ProductDesigner\Settings").GetValue("ShowQuickStart");
			chkShowAtStartup.Checked = value == null || (string)value == "True";
		}

		private void OnShowAtStartupChanged(object sender, System.EventArgs e)
		{
			Registry.CurrentUser.CreateSubKey(@"Software\ProductDesigner\Settings").SetValue("ShowQuickStart", chkShowAtStartup.Checked.ToString());
		}

		private void OnClose(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
