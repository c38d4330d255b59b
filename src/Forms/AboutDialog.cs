/*
 * Shows a fixed-size about box. Its version line is filled at construction from the running
 * assembly's version. OK serves as both the accept and the cancel button.
 */
using System;
using System.Windows.Forms;

namespace Requirements.Forms
{
	public class AboutDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelProduct;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Label labelCopyright;
		private System.Windows.Forms.Button btnOK;

		public AboutDialog()
		{
			InitializeComponent();
			labelVersion.Text = "Version " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
		}

		private void InitializeComponent()
		{
			this.labelProduct = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.labelCopyright = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelProduct
			// 
			this.labelProduct.Font = new System.Drawing.Font("Arial", 10f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelProduct.Location = new System.Drawing.Point(8, 8);
			this.labelProduct.Name = "labelProduct";
			this.labelProduct.Size = new System.Drawing.Size(304, 24);
			this.labelProduct.TabIndex = 0;
			this.labelProduct.Text = "Product Designer 2003";
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(8, 36);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(304, 16);
			this.labelVersion.TabIndex = 1;
			// 
			// labelCopyright
			// 
			this.labelCopyright.Location = new System.Drawing.Point(8, 60);
			this.labelCopyright.Name = "labelCopyright";
			this.labelCopyright.Size = new System.Drawing.Size(304, 32);
			this.labelCopyright.TabIndex = 2;
			this.labelCopyright.Text = "Copyright(c) 2003-2004, Jane Doe and Richard Roe, All Rights Reserved.";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(237, 100);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			// 
			// AboutDialog
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(320, 132);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.labelCopyright);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.labelProduct);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "About Product Designer 2003";
			this.ResumeLayout(false);
		}
	}
}
