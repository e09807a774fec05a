using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using MessageViewer;
using MessageViewer.GUI;
using MessageViewer.License;
using Xunit;

/// <summary>Job 1: the start and its licence check; job 14: switches and settings; job 15: errors.</summary>
public class StartTests
{
	private static readonly FieldInfo MainFormField = typeof(Context).GetField("_main_form", BindingFlags.NonPublic | BindingFlags.Static);

	[Fact]
	public void TheRefusedLicenceShowsTheEvaluationFormAndClosesTheMainWindow()
	{
		// The check closes Context's main form: a main form of its own stands in for the shared one.
		// Its window is made but not shown, so Viewer.Windows leaves it to the check.
		MainForm own = null;
		bool passed = true;
		Viewer.Run(() =>
		{
			own = OpenTests.NextStart();
			Assert.NotEqual(IntPtr.Zero, own.Handle);
			MainFormField.SetValue(null, own);
		});
		try
		{
			List<string> seen = Viewer.Windows(() => passed = Context.CheckActivation());
			Assert.Equal(new[] { "EvaluationForm: MessageViewer: " }, seen);
		}
		finally
		{
			Viewer.Run(() => MainFormField.SetValue(null, Viewer.Form));
		}
		Assert.False(passed);
		Viewer.Run(() =>
		{
			Assert.True(own.IsDisposed);
			Assert.Equal(LicType.Expired, LicManager.License);
			Assert.True(Viewer.Form.Visible);
		});
	}

	[Fact]
	public void AFormatSwitchHoldsForThisStartOnly()
	{
		Viewer.Run(() =>
		{
			bool plain = Context.PlainTextBody, defined = Context.PlainTextFormatDefined;
			bool savedPlain = Context.Settings.PlainTextBody, savedHeader = Context.Settings.TransportHeader;
			Context.Settings.TransportHeader = false; // a saved transport-header view would win over the switch
			Context.Settings.Save(); // a start before this one saved its settings
			try
			{
				// both formats are shown as such, not as plain text, whatever was saved
				foreach (string format in new[] { "/html", "-rtf" })
				{
					Context.Settings.PlainTextBody = true;
					Parse(format);
					Assert.True(Context.PlainTextFormatDefined);
					using (MainForm next = OpenTests.NextStart())
					{
						Assert.False(OpenTests.Field<MessageViewControl>(next, "messageViewControl").PlainTextBody);
						Assert.True(Context.Settings.PlainTextBody);
					}
				}
			}
			finally
			{
				Context.PlainTextBody = plain;
				Context.PlainTextFormatDefined = defined;
				Context.Settings.PlainTextBody = savedPlain;
				Context.Settings.TransportHeader = savedHeader;
			}
		});
	}

	[Fact]
	public void TheWindowsPlaceAndStateAreRestoredOnTheNextStart()
	{
		Viewer.Run(() =>
		{
			Context.Settings.MainFormLocation = Point.Empty;
			using (MainForm last = OpenTests.NextStart())
			{
				last.Show();
				last.WindowState = FormWindowState.Normal;
				last.Location = new Point(40, 30);
				last.Close(); // FormClosing saves the window's settings, Done writes them
			}
			Context.Settings.Save();
			Context.Settings.Reload();
			using (MainForm next = OpenTests.NextStart())
			{
				Assert.Equal(FormStartPosition.Manual, next.StartPosition);
				Assert.Equal(new Point(40, 30), next.Location);
				Assert.Equal(FormWindowState.Normal, next.WindowState);
			}

			// a minimized window comes back normal
			using (MainForm last = OpenTests.NextStart())
			{
				last.Show();
				last.WindowState = FormWindowState.Minimized;
				last.Close();
			}
			Context.Settings.Save();
			Context.Settings.Reload();
			using (MainForm next = OpenTests.NextStart())
			{
				Assert.Equal(FormWindowState.Normal, next.WindowState);
			}
		});
	}

	[Fact]
	public void TheBodyFormatIsRestoredOnTheNextStart()
	{
		Viewer.Run(() =>
		{
			bool defined = Context.PlainTextFormatDefined, savedPlain = Context.Settings.PlainTextBody, savedHeader = Context.Settings.TransportHeader;
			try
			{
				// PlainTextBody is a roaming setting, which Mono keeps apart from the others
				Context.PlainTextFormatDefined = false;
				Context.Settings.PlainTextBody = true;
				Context.Settings.TransportHeader = false;
				Context.Settings.Save();
				Context.Settings.Reload();
				Assert.True(Context.Settings.PlainTextBody);
				using (MainForm next = OpenTests.NextStart())
				{
					Assert.True(OpenTests.Field<MessageViewControl>(next, "messageViewControl").PlainTextBody);
				}
			}
			finally
			{
				Context.PlainTextFormatDefined = defined;
				Context.Settings.PlainTextBody = savedPlain;
				Context.Settings.TransportHeader = savedHeader;
				Context.Settings.Save();
			}
		});
	}

	[Fact]
	public void AHandledErrorGivesTheErrorBox()
	{
		List<string> seen = Viewer.Windows(() => Context.OpenMailFile(Viewer.Data("missing.msg")));
		Assert.Single(seen);
		Assert.Contains(Localizer.DefaultErrorCaption + ": ", seen[0]);
		Assert.Contains("missing.msg", seen[0]);
		Viewer.Run(() => Assert.True(Viewer.Form.Visible));
	}

	[Fact]
	public void AnUnhandledErrorGivesTheCrashWindow()
	{
		Viewer.Run(() =>
		{
			// what the domain's handler, registered by Context.Init, is called with
			OpenTests.Invoke(typeof(Context), "_AppDomain_UnhandledException", null, new UnhandledExceptionEventArgs(new InvalidOperationException("crash-test"), false));
			CrashForm crash = Application.OpenForms.OfType<CrashForm>().Single();
			try
			{
				TextBox report = crash.Controls.OfType<TextBox>().Single();
				Assert.StartsWith("System.InvalidOperationException: crash-test", report.Text);
				Assert.Contains("product: MessageViewer", report.Text);
			}
			finally
			{
				crash.Close();
			}
		});
	}

	/// <summary>The command line as CommandLine.Init parses it.</summary>
	internal static void Parse(params string[] args)
	{
		typeof(CommandLine).GetField("_args", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, args);
		OpenTests.Invoke(typeof(CommandLine), "_Parse");
	}
}
