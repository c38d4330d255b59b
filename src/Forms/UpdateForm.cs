/*
 * Calls the update service synchronously while the dialog is being constructed, asking whether
 * version 1 is outdated, and shows the answer. Any exception, such as a network failure, shows a
 * could-not-check message instead.
 */
using System;
using System.Windows.Forms;
using Requirements.com.quabevia.www;

namespace Requirements.Forms
{
	public class UpdateForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Button btnOK;

		public UpdateForm()
		{
			InitializeComponent();
			try
			{
				AutoUpdateClient updateClient = new AutoUpdateClient();
				if(updateClient.IsUpdateAvailable(1))
					lblStatus.Text = "A new version of Product Designer 2003 is available.";
				else
					lblStatus.Text = "Product Designer 2003 is up to date.";
			}
			catch(Exception)
			{
				lblStatus.Text = "Could not check for updates.";
			}
		}

		private void InitializeComponent()
		{
			this.lblStatus = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// lblStatus
			//
			this.lblStatus.Location = new System.Drawing.Point(8, 16);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(288, 32);
			this.lblStatus.TabIndex = 0;
			//
			// btnOK
			//
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(112, 56);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			//
			// UpdateForm
			//
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(304, 88);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblStatus);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UpdateForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Check for Product Updates";
			this.ResumeLayout(false);
		}
	}
}
