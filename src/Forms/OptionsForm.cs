/*
 * Edits the keys of one lookup Hashtable. ListKind sets the caption, and SetReferenceData loads
 * the keys into a sorted list. Add and Remove change only that list; OK then writes it back into
 * the caller's table object, so Cancel leaves the table unchanged.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Requirements.Forms
{
	public class OptionsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtEntry;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.ListBox lstEntries;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// ListKind indexes this array, so a value outside 0 to 5 throws in its setter.
		/// </summary>
		private static string[] captions = { "Options", "Available Resources", "Types", "Priorities", "Categories", "Sources" };
		private int listKind = 0;
		private Hashtable table = null;

		public OptionsForm()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.txtEntry = new System.Windows.Forms.TextBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.lstEntries = new System.Windows.Forms.ListBox();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// txtEntry
			//
			this.txtEntry.Location = new System.Drawing.Point(8, 9);
			this.txtEntry.Name = "txtEntry";
			this.txtEntry.Size = new System.Drawing.Size(184, 20);
			this.txtEntry.TabIndex = 0;
			//
			// btnAdd
			//
			this.btnAdd.Location = new System.Drawing.Point(200, 8);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(75, 23);
			this.btnAdd.TabIndex = 1;
			this.btnAdd.Text = "Add";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			//
			// lstEntries
			//
			this.lstEntries.Location = new System.Drawing.Point(8, 40);
			this.lstEntries.Name = "lstEntries";
			this.lstEntries.Size = new System.Drawing.Size(184, 160);
			this.lstEntries.Sorted = true;
			this.lstEntries.TabIndex = 2;
			//
			// btnRemove
			//
			this.btnRemove.Location = new System.Drawing.Point(200, 40);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(75, 23);
			this.btnRemove.TabIndex = 3;
			this.btnRemove.Text = "Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			//
			// btnOK
			//
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(119, 212);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(200, 212);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			//
			// OptionsForm
			//
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(284, 244);
			this.Controls.Add(this.txtEntry);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.lstEntries);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.ResumeLayout(false);
		}
		#endregion

		public int ListKind
		{
			get { return listKind; }
			set
			{
				listKind = value;
				this.Text = captions[value];
			}
		}

		public void SetReferenceData(ref Hashtable table)
		{
			this.table = table;
			foreach(string key in table.Keys)
				lstEntries.Items.Add(key);
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			string entry = txtEntry.Text.Trim();
			if(entry.Length == 0 || lstEntries.Items.Contains(entry))
			{
				MessageBox.Show(this, "Type a new entry that is not in the list yet.", "Product Designer");
				return;
			}
			lstEntries.Items.Add(entry);
			txtEntry.Text = "";
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if(lstEntries.SelectedIndex >= 0)
				lstEntries.Items.RemoveAt(lstEntries.SelectedIndex);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if(table == null)
				return;
			// Iterates a copy of the keys, because removing while enumerating Keys would throw.
			// Kept entries keep their values; only new entries get NewValue.
			foreach(string key in new ArrayList(table.Keys))
			{
				if(!lstEntries.Items.Contains(key))
					table.Remove(key);
			}
			foreach(string entry in lstEntries.Items)
			{
				if(!table.ContainsKey(entry))
					table.Add(entry, NewValue(entry));
			}
		}

		/// <summary>
		/// Only for kind 3 ("Priorities"): "5" gives 5, while text gets one more than the highest
		/// value, so values 1 and 4 give 5. Other kinds get 0.
		/// </summary>
		private int NewValue(string entry)
		{
			if(listKind != 3)
				return 0;
			try
			{
				return int.Parse(entry);
			}
			catch(Exception)
			{
				int highest = 0;
				foreach(int value in table.Values)
				{
					if(value > highest)
						highest = value;
				}
				return highest + 1;
			}
		}
	}
}
