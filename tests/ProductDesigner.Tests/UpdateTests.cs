using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Requirements.com.quabevia.www;
using Requirements.Controls.PopupWindow;
using Requirements.Forms;
using Xunit;

namespace Requirements.Tests
{
	/// <summary>
	/// The update check against the stand-in service (stubs/AutoUpdate), which each test
	/// starts on the port of the test assembly's app.config, and the browser stand-in
	/// (stubs/Iexplore.exe, on PATH).
	/// </summary>
	public class UpdateTests
	{
		/// <summary>
		/// Static because ClickPopup, a static callback running on the popup's thread, records the
		/// bounds for the test to check.
		/// </summary>
		static Rectangle popupBounds;
		static string stubs;
		/// <summary>
		/// Each test-class instance gets its own log path, so URLs from different tests do not mix.
		/// </summary>
		string log = Path.Combine(Path.GetTempPath(), "iexplore-" + Guid.NewGuid() + ".log");

		/// <summary>
		/// The variable is set in this process, so browser processes started by the form inherit
		/// it.
		/// </summary>
		public UpdateTests()
		{
			Environment.SetEnvironmentVariable("IEXPLORE_LOG", log);
		}

		/// <summary>
		/// Climbs parent folders from the test assembly's location until one holds a "stubs"
		/// folder.
		/// </summary>
		static UpdateTests()
		{
			string root = Path.GetDirectoryName(new Uri(typeof(UpdateTests).Assembly.CodeBase).LocalPath);
			while(!Directory.Exists(Path.Combine(root, "stubs")))
				root = Path.GetDirectoryName(root);
			stubs = root + "/stubs";
		}

		/// <summary>
		/// Polls the port up to 100 times, 200 ms apart (about 20 s), until the service accepts a
		/// connection. It returns the process whether or not a connection succeeded.
		/// </summary>
		static Process StartService(int latestVersion)
		{
			ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + stubs + "/AutoUpdate/bin/Debug/AutoUpdate.dll\" --Urls=http://127.0.0.1:8732 --LatestVersion=" + latestVersion);
			info.UseShellExecute = false;
			Process service = Process.Start(info);
			for(int tries=0; tries<100; tries++)
			{
				try
				{
					new TcpClient("127.0.0.1", 8732).Close();
					break;
				}
				catch(SocketException)
				{
					Thread.Sleep(200);
				}
			}
			return service;
		}

		static void SetLastChecked(int daysAgo)
		{
			Registry.CurrentUser.CreateSubKey(@"Software\ProductDesigner\Settings").SetValue("LastChecked", DateTime.Now.AddDays(-daysAgo).Ticks);
		}

		/// <summary>
		/// Counts the PopupManager components the form has added to its container.
		/// </summary>
		static int Popups(MainForm form)
		{
			int count = 0;
			foreach(IComponent component in ((IContainer)TestSupport.Field(form, "components")).Components)
			{
				if(component is PopupManager)
					count++;
			}
			return count;
		}

		/// <summary>
		/// Waits until the log holds at least the given number of complete lines. "a\n" splits into
		/// two pieces, which is more than 1. It pumps messages so the form can act, and returns
		/// whatever was read after 20 s.
		/// </summary>
		string WaitForLog(int lines)
		{
			DateTime end = DateTime.Now.AddSeconds(20);
			string text = "";
			while(text.Split('\n').Length <= lines && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(50);
				if(File.Exists(log))
					text = File.ReadAllText(log);
			}
			return text;
		}

		static void ClickPopup(Form popup)
		{
			popupBounds = popup.Bounds;
			TestSupport.Call(popup, "link_OnClick", null, null);
		}

		[Fact]
		public void CheckAfterFifteenDaysShowsPopupThatOpensUpdatesPage()
		{
			Process service = StartService(2);
			try
			{
				MainForm form = TestSupport.NewMainForm();
				// With the service offering version 2, a check 15 days after the last one shows no
				// popup, but one after 20 days does.
				SetLastChecked(15);
				form.CheckForUpdates();
				Assert.Equal(0, Popups(form));

				SetLastChecked(20);
				form.CheckForUpdates();
				Assert.Equal(1, Popups(form));
				TestSupport.WhenShown(typeof(PopupForm), null, new TestSupport.FormAction(ClickPopup));
				Assert.Equal("http://www.quabevia.example/updates.htm#ver=1\n", WaitForLog(1));
				Assert.True(form.Enabled);
				Rectangle screen = Screen.PrimaryScreen.WorkingArea;
				// The popup must rest at the right edge of the working area and within 20 pixels
				// of its bottom.
				Assert.Equal(screen.Right, popupBounds.Right);
				Assert.InRange(popupBounds.Bottom, screen.Bottom - 20, screen.Bottom);
			}
			finally
			{
				service.Kill();
				service.WaitForExit();
			}
		}

		[Fact]
		public void APopupBelowItsPlaceSlidesUpToIt()
		{
			PopupManager manager = new PopupManager();
			PopupForm popup = new PopupForm("Below its place", null, null, null);
			popup.Show();
			Application.DoEvents();
			int placeAbove = Screen.PrimaryScreen.WorkingArea.Bottom - 200;
			// Places the popup 20 pixels lower than where its top edge belongs (placeAbove minus
			// its height).
			popup.Location = new Point(0, placeAbove - popup.Height + 20);
			int top = popup.Location.Y;
			Type queued = typeof(PopupManager).GetNestedType("QueuedPopup", BindingFlags.NonPublic);
			object tag = Activator.CreateInstance(queued, new object[] { popup, 100 });
			// With isPositioned set, ArrangePopup treats the popup as already placed and moves it
			// rather than setting its first position.
			queued.GetField("isPositioned").SetValue(tag, true);
			TestSupport.Call(manager, "ArrangePopup", tag, placeAbove);
			Application.DoEvents();
			// One arrange step lifts the popup by a single pixel, so it slides toward its place
			// instead of jumping there.
			Assert.Equal(top - 1, popup.Location.Y);
			popup.Close();
			manager.Dispose();
		}

		[Fact]
		public void NoPopupWhenUpToDate()
		{
			Process service = StartService(1);
			try
			{
				MainForm form = TestSupport.NewMainForm();
				SetLastChecked(20);
				form.CheckForUpdates();
				Assert.Equal(0, Popups(form));
				// A service whose latest version is 1 reports no update for version 1.
				Assert.False(new AutoUpdateClient().IsUpdateAvailable(1));
			}
			finally
			{
				service.Kill();
				service.WaitForExit();
			}
		}

		[Fact]
		public void RegisterAndFeedbackOpenTheirPages()
		{
			MainForm form = TestSupport.NewMainForm();
			TestSupport.Call(form, "OnFeedback", null, EventArgs.Empty);
			Assert.Equal("http://www.quabevia.example/feedback.htm\n", WaitForLog(1));
			TestSupport.Call(form, "OnRegister", null, EventArgs.Empty);
			// The register command opens the second logged page, a secure checkout page.
			Assert.StartsWith("https://www.2checkout.com/", WaitForLog(2).Split('\n')[1]);
		}
	}
}
