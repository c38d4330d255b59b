/*
 * Locks a document with a new password or, when IsLocked is true before showing, unlocks it with
 * that password. The caller reads IsLocked and Password back after OK.
 */
using System;
using System.Windows.Forms;

namespace Requirements.Forms
{
	public class LockDocumentForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelPassword;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		private bool isLocked = false;
		private string password = "";

		public bool IsLocked
		{
			get
			{
				return isLocked;
			}
			set
			{
				isLocked = value;
			}
		}

		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
			}
		}

		public LockDocumentForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.labelPassword = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelPassword
			// 
			this.labelPassword.Location = new System.Drawing.Point(8, 8);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.Size = new System.Drawing.Size(272, 32);
			this.labelPassword.TabIndex = 0;
			this.labelPassword.Text = "Type a password to lock this document against changes:";
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(8, 44);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(272, 20);
			this.txtPassword.TabIndex = 1;
			this.txtPassword.Text = "";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(124, 76);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.OnOK);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(205, 76);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// LockDocumentForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(288, 108);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.labelPassword);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LockDocumentForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Protect Document";
			this.Load += new System.EventHandler(this.OnLoad);
			this.ResumeLayout(false);
		}

		private void OnLoad(object sender, System.EventArgs e)
		{
			if(isLocked)
				labelPassword.Text = "This document is locked. Type its password to unlock it:";
		}

		private void OnOK(object sender, System.EventArgs e)
		{
			// Locking takes any text, even empty, as the password. Unlocking needs an exact,
			// case-sensitive match; a wrong one keeps the dialog open.
			if(!isLocked)
			{
				isLocked = true;
				password = txtPassword.Text;
			}
			else if(txtPassword.Text == password)
			{
				isLocked = false;
			}
			else
			{
				MessageBox.Show(this, "The password is not correct.", "Product Designer");
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
