using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Requirements.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Requirements.Tests
{
	/// <summary>
	/// Builds the main window as MainForm.Main does and drives the forms it opens.
	/// HOME and MONO_REGISTRY_PATH point at fresh folders for each test run (see README).
	/// </summary>
	public class TestSupport
	{
		/// <summary>
		/// How long a form waiter waits, and a start test for Main: a cold machine is slow.
		/// </summary>
		public const int WaitSeconds = 60;

		/// <summary>
		/// A MainForm with Main's lookup lists, shown so that onLoad lays out the document.
		/// The quick start window is turned off and the update check has just run.
		/// </summary>
		public static MainForm NewMainForm()
		{
			RegistryKey settings = Registry.CurrentUser.CreateSubKey(@"Software\ProductDesigner\Settings");
			settings.SetValue("ShowQuickStart", "False");
			settings.SetValue("LastChecked", DateTime.Now.Ticks);

			MainForm form = new MainForm();
			form.PriorityOptions.Add("(None)", 0);
			form.PriorityOptions.Add("1", 1);
			form.PriorityOptions.Add("2", 2);
			form.PriorityOptions.Add("3", 3);
			form.PriorityOptions.Add("4", 4);
			form.PriorityOptions.Add("5", 5);
			form.TypeOptions.Add("Requirement", 0);
			form.TypeOptions.Add("Suggestion", 1);
			form.CategoryOptions.Add("(None)", 0);
			form.SourceOptions.Add("(None)", 0);
			form.SourceOptions.Add("Customer", 0);
			form.SourceOptions.Add("Internal Research", 0);
			form.SourceOptions.Add("Hired Research", 0);
			form.ResourceOptions.Add("(None)", 0);
			for(int c=0; c<500; c++)
			{
				form.RowAttachmentContents.Add(new ArrayList());
				form.RowAttachments.Add(new ArrayList());
				form.RowLinks.Add(new ArrayList());
			}
			form.WindowState = FormWindowState.Normal;
			form.Show();
			Application.DoEvents();
			return form;
		}

		/// <summary>
		/// Calls a MainForm method by name, private ones included.
		/// </summary>
		public static object Call(object target, string method, params object[] args)
		{
			MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				return info.Invoke(target, args);
			}
			catch(TargetInvocationException exception)
			{
				throw exception.InnerException;
			}
		}

		/// <summary>
		/// Reads a field by name, private ones included.
		/// </summary>
		public static object Field(object target, string name)
		{
			return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
		}

		public static void SetField(object target, string name, object value)
		{
			target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
		}

		/// <summary>
		/// Waits on another thread for a form of the given type that opens after this call (a
		/// MessageBox's form is found by typeof(Form) with its Text as title), then runs the
		/// action on that form's own thread. Used while the test thread sits in ShowDialog.
		/// Forms already open, such as another test's main window, are passed over.
		/// </summary>
		public static Thread WhenShown(Type formType, string title, FormAction action)
		{
			Thread thread = new Thread(new ThreadStart(new FormWaiter(formType, title, action).Run));
			thread.IsBackground = true;
			thread.Start();
			return thread;
		}

		public delegate void FormAction(Form form);

		class FormWaiter
		{
			Type formType;
			string title;
			FormAction action;
			ArrayList openBefore;

			public FormWaiter(Type formType, string title, FormAction action)
			{
				this.formType = formType;
				this.title = title;
				this.action = action;
				this.openBefore = new ArrayList(Application.OpenForms);
			}

			public void Run()
			{
				DateTime end = DateTime.Now.AddSeconds(WaitSeconds);
				while(DateTime.Now < end)
				{
					Thread.Sleep(100);
					Form found = null;
					try
					{
						foreach(Form form in Application.OpenForms)
						{
							if(formType.IsInstanceOfType(form) && form.Visible && form.IsHandleCreated && (title == null || form.Text == title) && !openBefore.Contains(form))
								found = form;
						}
					}
					catch(InvalidOperationException)
					{
						continue;
					}
					if(found != null)
					{
						Thread.Sleep(200);
						try
						{
							found.Invoke(new FormAction(action), new object[] { found });
							return;
						}
						catch(InvalidOperationException)
						{
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds a child control by name.
		/// </summary>
		public static Control Child(Control parent, string name)
		{
			foreach(Control control in parent.Controls)
			{
				if(control.Name == name)
					return control;
				Control inner = Child(control, name);
				if(inner != null)
					return inner;
			}
			return null;
		}

		/// <summary>
		/// Presses a button of a form by its text, as a user's click does.
		/// </summary>
		public static void Press(Form form, string text)
		{
			Button button = FindButton(form, text);
			button.PerformClick();
		}

		static Button FindButton(Control parent, string text)
		{
			foreach(Control control in parent.Controls)
			{
				if(control is Button && control.Text.Replace("&", "") == text)
					return (Button)control;
				Button inner = FindButton(control, text);
				if(inner != null)
					return inner;
			}
			return null;
		}
	}
}
