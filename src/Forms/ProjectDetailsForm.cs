/*
 * Edits a project's name, description and start and end dates. Each property reads and writes its
 * control directly, so the caller sets values before showing and reads them after OK. IsLocked
 * makes the text boxes read-only and disables both pickers; its getter reflects only the name box.
 */
using System;
using System.Windows.Forms;

namespace Requirements.Forms
{
	public class ProjectDetailsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtProjectName;
		private System.Windows.Forms.TextBox txtDescription;
		private System.Windows.Forms.DateTimePicker dtpStartDate;
		private System.Windows.Forms.DateTimePicker dtpEndDate;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public ProjectDetailsForm()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtProjectName = new System.Windows.Forms.TextBox();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.dtpStartDate = new System.Windows.Forms.DateTimePicker();
			this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// label1
			//
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 16);
			this.label1.Text = "Project name:";
			//
			// txtProjectName
			//
			this.txtProjectName.Location = new System.Drawing.Point(96, 10);
			this.txtProjectName.Name = "txtProjectName";
			this.txtProjectName.Size = new System.Drawing.Size(248, 20);
			this.txtProjectName.TabIndex = 0;
			//
			// label2
			//
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 16);
			this.label2.Text = "Description:";
			//
			// txtDescription
			//
			this.txtDescription.AcceptsReturn = true;
			this.txtDescription.Location = new System.Drawing.Point(96, 38);
			this.txtDescription.Multiline = true;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtDescription.Size = new System.Drawing.Size(248, 80);
			this.txtDescription.TabIndex = 1;
			//
			// label3
			//
			this.label3.Location = new System.Drawing.Point(8, 130);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(88, 16);
			this.label3.Text = "Start date:";
			//
			// dtpStartDate
			//
			this.dtpStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpStartDate.Location = new System.Drawing.Point(96, 128);
			this.dtpStartDate.Name = "dtpStartDate";
			this.dtpStartDate.Size = new System.Drawing.Size(120, 20);
			this.dtpStartDate.TabIndex = 2;
			//
			// label4
			//
			this.label4.Location = new System.Drawing.Point(8, 158);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(88, 16);
			this.label4.Text = "End date:";
			//
			// dtpEndDate
			//
			this.dtpEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpEndDate.Location = new System.Drawing.Point(96, 156);
			this.dtpEndDate.Name = "dtpEndDate";
			this.dtpEndDate.Size = new System.Drawing.Size(120, 20);
			this.dtpEndDate.TabIndex = 3;
			//
			// btnOK
			//
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(188, 192);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(269, 192);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			//
			// ProjectDetailsForm
			//
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(352, 224);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtProjectName);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.dtpStartDate);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.dtpEndDate);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProjectDetailsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Project Information";
			this.ResumeLayout(false);
		}
		#endregion

		public string ProjectName
		{
			get { return txtProjectName.Text; }
			set { txtProjectName.Text = value; }
		}

		public string Description
		{
			get { return txtDescription.Text; }
			set { txtDescription.Text = value; }
		}

		/// <summary>
		/// DateTimePicker throws when given a value outside its MinDate to MaxDate range, so this
		/// setter can throw.
		/// </summary>
		public DateTime StartDate
		{
			get { return dtpStartDate.Value; }
			set { dtpStartDate.Value = value; }
		}

		public DateTime EndDate
		{
			get { return dtpEndDate.Value; }
			set { dtpEndDate.Value = value; }
		}

		public bool IsLocked
		{
			get { return txtProjectName.ReadOnly; }
			set
			{
				txtProjectName.ReadOnly = value;
				txtDescription.ReadOnly = value;
				dtpStartDate.Enabled = !value;
				dtpEndDate.Enabled = !value;
			}
		}
	}
}
