/*
 * Runs MainForm's real static Main on its own STA thread and answers the registration window that
 * appears before the main window. Values in the registry Settings key decide which trial state
 * that window shows. Form callbacks record what they saw in the instance fields, and the test
 * asserts on them after Main has returned. Each test clears or presets the Registration value it
 * depends on.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Requirements.Forms;
using Xunit;

namespace Requirements.Tests
{
	/// <summary>
	/// The start: MainForm.Main with the trial gate in front of the main window.
	/// </summary>
	public class StartTests
	{
		/// <summary>
		/// These four fields are written on the form threads and read only after RunMain's Join,
		/// once Main has finished.
		/// </summary>
		string daysText = null;
		bool evaluateEnabled = false;
		string gridTitle = null;
		bool mainShown = false;

		/// <summary>
		/// Opens the same Settings key that TestSupport.NewMainForm writes, creating it if it is
		/// absent.
		/// </summary>
		static RegistryKey Settings()
		{
			return Registry.CurrentUser.CreateSubKey(@"Software\ProductDesigner\Settings");
		}

		/// <summary>
		/// Turns off the quick start window and marks the update check as just done, so only the
		/// registration and main windows appear. Main is found as a non-public static method and
		/// run on an STA thread, which Windows Forms needs. The test fails if Main has not returned
		/// within WaitSeconds (60 s).
		/// </summary>
		void RunMain(string[] args)
		{
			Settings().SetValue("ShowQuickStart", "False");
			Settings().SetValue("LastChecked", DateTime.Now.Ticks);
			MethodInfo main = typeof(MainForm).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
			Thread thread = new Thread(new ParameterizedThreadStart(InvokeMain));
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start(new object[] { main, args });
			Assert.True(thread.Join(TestSupport.WaitSeconds * 1000), "Main did not return");
		}

		/// <summary>
		/// The state is a [MethodInfo, args] pair. The args are wrapped in a new object[] so the
		/// string[] reaches Main as its single parameter.
		/// </summary>
		static void InvokeMain(object state)
		{
			object[] pair = (object[])state;
			((MethodInfo)pair[0]).Invoke(null, new object[] { pair[1] });
		}

		void ReadRegistration(Form form)
		{
			daysText = TestSupport.Child(form, "lblDaysLeft").Text;
			evaluateEnabled = TestSupport.Child(form, "btnEvaluate").Enabled;
		}

		void ContinueEvaluation(Form form)
		{
			ReadRegistration(form);
			TestSupport.Press(form, "Continue Evaluation");
		}

		/// <summary>
		/// Cell [0,1] of the grid holds the document title line that the start tests compare.
		/// </summary>
		void CloseMain(Form form)
		{
			mainShown = true;
			object grid = TestSupport.Field(form, "grid");
			gridTitle = ((Requirements.Controls.Spreadsheet.SheetGrid)grid)[0,1].Value.ToString();
			form.Close();
		}

		[Fact]
		public void ContinueEvaluationOpensTheMainWindowWithinTheTrial()
		{
			// With no Registration value, the trial starts fresh and the window reports the full
			// 45 days.
			Settings().DeleteValue("Registration", false);
			TestSupport.WhenShown(typeof(RegistrationForm), null, new TestSupport.FormAction(ContinueEvaluation));
			TestSupport.WhenShown(typeof(MainForm), null, new TestSupport.FormAction(CloseMain));
			RunMain(new string[0]);
			Assert.Equal("45 trial days remaining.", daysText);
			Assert.True(mainShown);
			Assert.StartsWith("My Project - Ending:", gridTitle);
		}

		[Fact]
		public void CancelQuitsWithoutTheMainWindow()
		{
			TestSupport.WhenShown(typeof(RegistrationForm), null, new TestSupport.FormAction(PressCancel));
			// This waiter is kept so it can be aborted. The one-second sleep gives a main window
			// time to appear if Main were going to open one.
			Thread waiter = TestSupport.WhenShown(typeof(MainForm), null, new TestSupport.FormAction(CloseMain));
			RunMain(new string[0]);
			Thread.Sleep(1000);
			waiter.Abort();
			Assert.False(mainShown);
		}

		void PressCancel(Form form)
		{
			TestSupport.Press(form, "Cancel");
		}

		[Fact]
		public void AnExpiredTrialCannotBeContinued()
		{
			// A Registration value from 46 days ago is past the 45-day trial: the window shows 0
			// days and disables Continue Evaluation.
			Settings().SetValue("Registration", DateTime.Now.AddDays(-46).Ticks);
			TestSupport.WhenShown(typeof(RegistrationForm), null, new TestSupport.FormAction(ReadAndCancel));
			RunMain(new string[0]);
			// The value is removed so later tests start from a fresh trial.
			Settings().DeleteValue("Registration", false);
			Assert.Equal("0 trial days remaining.", daysText);
			Assert.False(evaluateEnabled);
		}

		void ReadAndCancel(Form form)
		{
			ReadRegistration(form);
			TestSupport.Press(form, "Cancel");
		}

		[Fact]
		public void AWrongKeyIsRefusedAndTheTrialStays()
		{
			TestSupport.WhenShown(typeof(RegistrationForm), null, new TestSupport.FormAction(EnterWrongKey));
			// The wrong key brings up this message box. PressOKThenCancel dismisses it and then
			// cancels the registration window, so Main can return.
			TestSupport.WhenShown(typeof(Form), "Incorrect Registration Key", new TestSupport.FormAction(PressOKThenCancel));
			RunMain(new string[0]);
			// A refused key must leave the program unregistered, with no Key1 value stored.
			Assert.False(RegistrationForm.CheckRegistration());
			Assert.Null(Settings().GetValue("Key1"));
		}

		void EnterWrongKey(Form form)
		{
			TestSupport.Child(form, "txtCode1").Text = "1234";
			TestSupport.Child(form, "txtCode2").Text = "5678";
			((Button)TestSupport.Child(form, "btnRegister")).PerformClick();
		}

		/// <summary>
		/// Cancel is queued with BeginInvoke rather than pressed here, so the register click
		/// handler that showed the message box finishes before the registration window closes.
		/// </summary>
		void PressOKThenCancel(Form box)
		{
			TestSupport.Press(box, "OK");
			foreach(Form form in Application.OpenForms)
			{
				if(form is RegistrationForm)
				{
					form.BeginInvoke(new TestSupport.FormAction(PressCancel), new object[] { form });
					return;
				}
			}
		}

		[Fact]
		public void ADocumentNamedOnTheCommandLineOpens()
		{
			// A document saved with a known project title gives Main a file to open. The grid
			// title must then start with that title instead of the default one.
			string file = System.IO.Path.GetTempFileName();
			MainForm saver = TestSupport.NewMainForm();
			TestSupport.SetField(saver, "projectTitle", "Command Line Project");
			saver.SaveDocument(file);
			saver.Close();
			TestSupport.WhenShown(typeof(RegistrationForm), null, new TestSupport.FormAction(ContinueEvaluation));
			TestSupport.WhenShown(typeof(MainForm), null, new TestSupport.FormAction(CloseMain));
			RunMain(new string[] { file });
			TestSupport.SetField(saver, "commandLineFile", "");
			Assert.StartsWith("Command Line Project", gridTitle);
		}
	}
}
