/*
 * Shows a trial-licence dialog on its own thread and decides whether the program counts as
 * registered, using code values stored in the current user's registry. Otherwise it records the
 * first-run time there and counts down from 45 days. ShowRegistrationForm starts an STA background
 * thread that builds the one static instance and runs its message loop. The constructor calls
 * CheckRegistration, which fills the static daysLeft and isRegistered fields that the Load handler
 * and buttons read. Register stores the four entered code parts when the first two match.
 */
using System;
using System.Web.Services;

namespace Requirements.Forms {
	public class RegistrationForm : System.Windows.Forms.Form {
		private System.Windows.Forms.Button btnRegister;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button btnEvaluate;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Static, so the value written by CheckRegistration is also seen through DaysLeft and the
		/// Load handler.
		/// </summary>
		private static int daysLeft=0;
		private System.Windows.Forms.TextBox txtCode1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtCode2;
		private System.Windows.Forms.TextBox txtCode3;
		private System.Windows.Forms.TextBox txtCode4;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.LinkLabel lnkRegister;
		private System.Windows.Forms.Label lblDaysLeft;

		public string RegistrationUrl {
			get {
				return registrationUrl;
			}
		}

		public int DaysLeft {
			get {
				return daysLeft;
			}
		}

		public bool IsRegistered {
			get {
				return isRegistered;
			}
		}

		private string registrationUrl="http://www.vendor-site.example";

		private static bool isRegistered=false;

		private static RegistrationForm instance=null;

		private static System.Threading.Thread formThread=null;

		private static string codePart1="21A3";

		private static string codePart2Prefix="8D6E";

		public RegistrationForm() {
			//
			//  Required for Windows Form Designer support
			//
			InitializeComponent();
			isRegistered=CheckRegistration();
		}

		/// <summary>
		///  Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components!=null) {
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			//
			// resources
			//
			  System.Resources.ResourceManager resources 
			   = new System.Resources.ResourceManager(typeof(RegistrationForm));
			btnRegister=new System.Windows.Forms.Button();
			btnCancel=new System.Windows.Forms.Button();
			label4=new System.Windows.Forms.Label();
			btnEvaluate=new System.Windows.Forms.Button();
			txtCode1=new System.Windows.Forms.TextBox();
			label3=new System.Windows.Forms.Label();
			label1=new System.Windows.Forms.Label();
			label2=new System.Windows.Forms.Label();
			pictureBox1=new System.Windows.Forms.PictureBox();
			label5=new System.Windows.Forms.Label();
			txtCode2=new System.Windows.Forms.TextBox();
			txtCode3=new System.Windows.Forms.TextBox();
			txtCode4=new System.Windows.Forms.TextBox();
			label6=new System.Windows.Forms.Label();
			label7=new System.Windows.Forms.Label();
			label8=new System.Windows.Forms.Label();
			lnkRegister=new System.Windows.Forms.LinkLabel();
			lblDaysLeft=new System.Windows.Forms.Label();
			SuspendLayout();
			//
			// btnRegister
			//
			btnRegister.FlatStyle=System.Windows.Forms.FlatStyle.System;
			btnRegister.Location=new System.Drawing.Point(8, 360);
			btnRegister.Name="btnRegister";
			btnRegister.TabIndex=12;
			btnRegister.Text="Register";
			btnRegister.Click+=new System.EventHandler(this.btnRegister_Click);
			//
			// btnCancel
			//
			btnCancel.DialogResult=System.Windows.Forms.DialogResult.Cancel;
			btnCancel.FlatStyle=System.Windows.Forms.FlatStyle.System;
			btnCancel.Location=new System.Drawing.Point(232, 360);
			btnCancel.Name="btnCancel";
			btnCancel.Size=new System.Drawing.Size(72, 23);
			btnCancel.TabIndex=14;
			btnCancel.Text="Cancel";
			btnCancel.Click+=new System.EventHandler(this.btnCancel_Click);
			//
			// label4
			//
			label4.Location=new System.Drawing.Point(8, 304);
			label4.Name="label4";
			label4.Size=new System.Drawing.Size(136, 16);
			label4.TabIndex=4;
			label4.Text="You can register online at:";
			label4.TextAlign=System.Drawing.ContentAlignment.MiddleLeft;
			//
			// btnEvaluate
			//
			btnEvaluate.DialogResult=System.Windows.Forms.DialogResult.Cancel;
			btnEvaluate.FlatStyle=System.Windows.Forms.FlatStyle.System;
			btnEvaluate.Location=new System.Drawing.Point(96, 360);
			btnEvaluate.Name="btnEvaluate";
			btnEvaluate.Size=new System.Drawing.Size(120, 23);
			btnEvaluate.TabIndex=13;
			btnEvaluate.Text="Continue Evaluation";
			btnEvaluate.Click+=new System.EventHandler(this.btnEvaluate_Click);
			//
			// txtCode1
			//
			txtCode1.Location=new System.Drawing.Point(120, 328);
			txtCode1.MaxLength=4;
			txtCode1.Name="txtCode1";
			txtCode1.Size=new System.Drawing.Size(56, 20);
			txtCode1.TabIndex=6;
			txtCode1.Text="";
			//
			// label3
			//
			label3.Location=new System.Drawing.Point(8, 328);
			label3.Name="label3";
			label3.Size=new System.Drawing.Size(104, 16);
			label3.TabIndex=5;
			label3.Text="Registration Code:";
			label3.TextAlign=System.Drawing.ContentAlignment.MiddleLeft;
			//
			// label1
			//
			label1.Font=new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			label1.ForeColor=System.Drawing.SystemColors.ActiveCaption;
			label1.Location=new System.Drawing.Point(8, 280);
			label1.Name="label1";
			label1.Size=new System.Drawing.Size(224, 16);
			label1.TabIndex=2;
			label1.Text="Product Designer 2003  is not registered. ";
			//
			// label2
			//
			label2.Font=new System.Drawing.Font("Arial", 10f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			label2.Location=new System.Drawing.Point(8, 184);
			label2.Name="label2";
			label2.Size=new System.Drawing.Size(360, 24);
			label2.TabIndex=0;
			label2.Text="Product Designer 2003";
			label2.TextAlign=System.Drawing.ContentAlignment.MiddleLeft;
			//
			// pictureBox1
			//
			pictureBox1.Image=((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			pictureBox1.Location=new System.Drawing.Point(0, 0);
			pictureBox1.Name="pictureBox1";
			pictureBox1.Size=new System.Drawing.Size(384, 184);
			pictureBox1.TabIndex=20;
			pictureBox1.TabStop=false;
			//
			// label5
			//
			label5.Font=new System.Drawing.Font("Microsoft Sans Serif", 7f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			label5.Location=new System.Drawing.Point(8, 208);
			label5.Name="label5";
			label5.Size=new System.Drawing.Size(384, 64);
			label5.TabIndex=1;
			label5.Text="Copyright(c) 2003-2004, Jane Doe and Richard Roe, All Rights Reserved.  This computer program is protected by copyright law and international treaties. Unauthorized reproduction or distribution of this program, or any portion of it, may result in severe civil and criminal penalties, and will be prosecuted to the maximum extent possible under the law.";
			//
			// txtCode2
			//
			txtCode2.Location=new System.Drawing.Point(184, 328);
			txtCode2.MaxLength=4;
			txtCode2.Name="txtCode2";
			txtCode2.Size=new System.Drawing.Size(56, 20);
			txtCode2.TabIndex=9;
			txtCode2.Text="";
			//
			// txtCode3
			//
			txtCode3.Location=new System.Drawing.Point(248, 328);
			txtCode3.MaxLength=4;
			txtCode3.Name="txtCode3";
			txtCode3.Size=new System.Drawing.Size(56, 20);
			txtCode3.TabIndex=10;
			txtCode3.Text="";
			//
			// txtCode4
			//
			txtCode4.Location=new System.Drawing.Point(312, 328);
			txtCode4.MaxLength=4;
			txtCode4.Name="txtCode4";
			txtCode4.Size=new System.Drawing.Size(56, 20);
			txtCode4.TabIndex=11;
			txtCode4.Text="";
			//
			// label6
			//
			label6.Font=new System.Drawing.Font("Microsoft Sans Serif", 11f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			label6.Location=new System.Drawing.Point(176, 328);
			label6.Name="label6";
			label6.Size=new System.Drawing.Size(8, 23);
			label6.TabIndex=7;
			label6.Text="-";
			//
			// label7
			//
			label7.Font=new System.Drawing.Font("Microsoft Sans Serif", 11f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			label7.Location=new System.Drawing.Point(240, 328);
			label7.Name="label7";
			label7.Size=new System.Drawing.Size(8, 23);
			label7.TabIndex=26;
			label7.Text="-";
			//
			// label8
			//
			label8.Font=new System.Drawing.Font("Microsoft Sans Serif", 11f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			label8.Location=new System.Drawing.Point(304, 328);
			label8.Name="label8";
			label8.Size=new System.Drawing.Size(8, 23);
			label8.TabIndex=27;
			label8.Text="-";
			//
			// lnkRegister
			//
			lnkRegister.Location=new System.Drawing.Point(136, 304);
			lnkRegister.Name="lnkRegister";
			lnkRegister.Size=new System.Drawing.Size(240, 16);
			lnkRegister.TabIndex=15;
			lnkRegister.TabStop=true;
			lnkRegister.Text="http://www.vendor-site.example";
			lnkRegister.LinkClicked+=new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkRegister_LinkClicked);
			//
			// lblDaysLeft
			//
			lblDaysLeft.Font=new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblDaysLeft.ForeColor=System.Drawing.SystemColors.ActiveCaption;
			lblDaysLeft.Location=new System.Drawing.Point(232, 280);
			lblDaysLeft.Name="lblDaysLeft";
			lblDaysLeft.Size=new System.Drawing.Size(144, 16);
			lblDaysLeft.TabIndex=3;
			lblDaysLeft.Text="45 trial days remaining.";
			//
			// FormShareware
			//
			this.AcceptButton=this.btnRegister;
			this.AutoScaleBaseSize=new System.Drawing.Size(5, 13);
			this.CancelButton=this.btnCancel;
			this.ClientSize=new System.Drawing.Size(378, 392);
			this.ControlBox=false;
			Controls.Add(lblDaysLeft);
			Controls.Add(lnkRegister);
			Controls.Add(label8);
			Controls.Add(label7);
			Controls.Add(label6);
			Controls.Add(txtCode4);
			Controls.Add(txtCode3);
			Controls.Add(txtCode2);
			Controls.Add(txtCode1);
			Controls.Add(label2);
			Controls.Add(pictureBox1);
			Controls.Add(label5);
			Controls.Add(btnRegister);
			Controls.Add(btnCancel);
			Controls.Add(label4);
			Controls.Add(btnEvaluate);
			Controls.Add(label3);
			Controls.Add(label1);
			FormBorderStyle=System.Windows.Forms.FormBorderStyle.FixedSingle;
			Icon=((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name="FormShareware";
			this.StartPosition=System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text="Product Designer 2003";
			Load+=new System.EventHandler(this.RegistrationForm_Load);
			ResumeLayout(false);
		}

		public static void ShowRegistrationForm() {
			if (instance!=null)
				return;
			// Windows Forms needs a single-threaded apartment. IsBackground lets the process exit
			// while the form is still open.
			formThread=new System.Threading.Thread(new System.Threading.ThreadStart(RunForm));
			formThread.IsBackground=true;
			formThread.ApartmentState=System.Threading.ApartmentState.STA;
			formThread.Start();
		}

		private static void RunForm() {
			instance=new RegistrationForm();
			// Blocks this thread until the form closes.
			System.Windows.Forms.Application.Run(instance);
		}

		public static void CloseRegistrationForm() {
			if (instance!=null)
				instance.Close();
			formThread=null;
			instance=null;
		}

		private void RegistrationForm_Load(object sender, System.EventArgs e) {
			if (daysLeft<=0) {
				daysLeft=0;
				btnEvaluate.Enabled=false;
			}
			lblDaysLeft.Text=System.Convert.ToString(daysLeft)+" trial days remaining.";
			lnkRegister.Text=registrationUrl;

			if (isRegistered) {
				// At a height of 304 the form cuts off the code boxes (y 328) and the buttons (y
				// 360), so only the banner and labels stay visible.
				Height=304;
				CenterToScreen();
				DialogResult=System.Windows.Forms.DialogResult.OK;
			}
		}

		private void btnRegister_Click(object sender, System.EventArgs e) {
			try {
				// Both entered parts are trimmed and upper-cased before they are compared. The
				// values stored below are upper-cased but not trimmed.
				if (txtCode1.Text.Trim().ToUpper().CompareTo(codePart1)==0 && txtCode2
				 .Text.Trim().ToUpper().StartsWith(codePart2Prefix)) {
					string a="Software\\ProductDesigner\\Settings";
					  Microsoft.Win32.RegistryKey b
					   =Microsoft.Win32.Registry.CurrentUser.CreateSubKey(a);
					b.SetValue("Key1", txtCode1.Text.ToUpper());
					b.SetValue("Key2", txtCode2.Text.ToUpper());
					b.SetValue("Key3", txtCode3.Text.ToUpper());
					b.SetValue("Key4", txtCode4.Text.ToUpper());
					isRegistered=true;
					DialogResult=System.Windows.Forms.DialogResult.OK;
				} else {
					System.Windows.Forms.MessageBox.Show(this, "Incorrect registration key entered. Press the 'Continue Evaluation' button to continue.", "Incorrect Registration Key");
					btnEvaluate.Focus();
				}
			} catch (System.Exception) {
			}
		}

		private void btnEvaluate_Click(object sender, System.EventArgs e) {
			if (daysLeft>=0) {
				DialogResult=System.Windows.Forms.DialogResult.OK;
				Close();
				return;
			}
			DialogResult=System.Windows.Forms.DialogResult.Abort;
		}

		private void btnCancel_Click(object sender, System.EventArgs e) {
			DialogResult=System.Windows.Forms.DialogResult.Abort;
			Close();
		}

		public static bool CheckRegistration() {
			bool a=false;
			  Microsoft.Win32.RegistryKey b
			   =Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\ProductDesigner\\Settings");
			// The trial branch runs when the stored Key values fail this test. Otherwise the
			// method marks the program as registered.
			if ((string)b.GetValue("Key1")==null
			 || (((string)b.GetValue("Key1")).CompareTo(codePart1)!=0 &&(string)b.GetValue("Key2")==null
			 || !((string)b.GetValue("Key2")).StartsWith(codePart2Prefix))) {
				  System.DateTime startDate;
				startDate=new System.DateTime();
				long g=0;
				// Registration holds the first-run time as DateTime ticks, written as a long. A
				// missing value or a value of zero restarts the count from now.
				if (b.GetValue("Registration")!=null) {
					  string p
					   =(string)b.GetValue("Registration");
					g=System.Convert.ToInt64(p);
				}
				if (g>0) {
					startDate=new System.DateTime(g);
				} else {
					string x="Software\\ProductDesigner\\Settings";
					b=Microsoft.Win32.Registry.CurrentUser.CreateSubKey(x);
					b.SetValue("Registration", System.DateTime.Now.Ticks);
					startDate=new System.DateTime(System.DateTime.Now.Ticks);
				}
				  System.TimeSpan y
				   =System.DateTime.Now.Subtract(startDate);
				// Whole elapsed days are subtracted from 45. For example, 10 days and 5 hours
				// after first run gives y.Days of 10 and daysLeft of 35. After day 45 the value
				// goes negative, and the Load handler clamps it to 0.
				daysLeft=45-y.Days;
			} else {
				isRegistered=true;
				a=true;
			}
			return a;
		}

		private void lnkRegister_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			// Opens registrationUrl in Iexplore.exe rather than in the default browser.
			System.Diagnostics.Process.Start("Iexplore.exe", registrationUrl);
		}
	}
}
