using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

using MessageViewer;
using MessageViewer.GUI;
using MessageViewer.License;
using Xunit;

/// <summary>
/// The Help menu: job 9 About and Buy now, job 10 Registration, job 11 logging and /log, job 12 the
/// updater.
/// </summary>
public class HelpTests
{
	private static readonly FieldInfo MainFormField = typeof(Context).GetField("_main_form", BindingFlags.NonPublic | BindingFlags.Static);

	// the viewer's names as its own code reads them through Application
	private static readonly string Product = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(typeof(Context).Assembly, typeof(AssemblyProductAttribute))).Product;
	private static readonly string Company = ((AssemblyCompanyAttribute)Attribute.GetCustomAttribute(typeof(Context).Assembly, typeof(AssemblyCompanyAttribute))).Company;

	[Fact]
	public void AboutShowsTheAboutBox()
	{
		List<string> seen = Viewer.Windows(() => AssociationTests.Click("barButtonItemAbout"));
		Assert.Equal(new[] { "AboutForm: About " + Product + ": " }, seen);
	}

	[Fact]
	public void BuyNowStartsTheBuyUrl()
	{
		// The shell would hand the address to a browser, and this machine has none: a program of
		// the test's own stands in for the address and tells that it was started.
		string started = Path.Combine(Path.GetTempPath(), "mv-buy-" + Guid.NewGuid().ToString("N") + ".txt");
		string program = Path.Combine(Path.GetTempPath(), "mv-buy-" + Guid.NewGuid().ToString("N") + ".sh");
		File.WriteAllText(program, "#!/bin/sh\necho started > '" + started + "'\n");
		Process.Start("chmod", "+x '" + program + "'").WaitForExit();
		object url = null;
		Viewer.Run(() => url = Context.Settings["BuyURL"]);
		try
		{
			Viewer.Run(() =>
			{
				Context.Settings["BuyURL"] = program;
				AssociationTests.Click("barButtonItemBuyNow");
			});
			Assert.True(Wait(() => File.Exists(started)));
		}
		finally
		{
			Viewer.Run(() => Context.Settings["BuyURL"] = url);
			File.Delete(program);
			File.Delete(started);
		}
	}

	[Fact]
	public void RegistrationIsRefusedWithAnErrorAndTheLicenceStaysExpired()
	{
		List<string> seen = Viewer.Windows(() => AssociationTests.Click("barButtonItemRegistration"), f =>
		{
			if (!(f is RegistrationForm))
			{
				return false;
			}
			f.Controls.OfType<TextBox>().Single().Text = "ABCD-EFGH-IJKL-MNOP";
			return AssociationTests.Press(f, "Activate");
		});
		Assert.Equal(2, seen.Count);
		Assert.StartsWith("MessageBoxForm: ", seen[0]);
		Assert.EndsWith("The licence server refused to activate the key.", seen[0]);
		Assert.Equal("RegistrationForm: Registration: ", seen[1]);
		Viewer.Run(() => Assert.Equal(LicType.Expired, LicManager.License));
	}

	[Fact]
	public void StartLoggingWritesTheHeaderAndStartsTheLibrarysLog()
	{
		string file = NewStart();
		List<string> seen = Viewer.Windows(() => AssociationTests.Click("barCheckItemStartLogging"), f => Choose(f, file));
		Assert.Empty(seen);
		string text = File.ReadAllText(file);
		Assert.Contains(Product + " v.", text);
		Assert.Contains("MVCOM: logging started", text);
		Viewer.Run(() =>
		{
			Assert.Equal(file, Watcher.LogFile);
			DevExpress.XtraBars.BarCheckItem start = OpenTests.Field<DevExpress.XtraBars.BarCheckItem>(Viewer.Form, "barCheckItemStartLogging");
			Assert.True(start.Checked);
			Assert.False(start.Enabled);
			Assert.True(OpenTests.Field<DevExpress.XtraBars.BarItem>(Viewer.Form, "barButtonItemOpenLogFile").Enabled);
		});

		// Open log file: the shell would open it, and no program opens a text file here
		seen = Viewer.Windows(() => AssociationTests.Click("barButtonItemOpenLogFile"));
		Assert.Single(seen);
		Assert.Contains(Localizer.ErrCantOpenFile + ": ", seen[0]);
	}

	[Fact]
	public void TheLogSwitchLogsTheStartUpToTheChosenFile()
	{
		string file = NewStart();
		List<string> seen = StartWithLog(f => Choose(f, file));
		Assert.Equal(new[] { "EvaluationForm: " + Product + ": " }, seen);
		string text = File.ReadAllText(file);
		Assert.Contains("MVCOM: logging started", text);
		Assert.Contains("QLM5LicProtector.Validate: Expired", text);
	}

	[Fact]
	public void WithTheLogFileDialogCancelledTheStartGoesOnToTheLicenceCheck()
	{
		NewStart();
		List<string> seen = StartWithLog(f => false);
		Assert.Equal(2, seen.Count);
		Assert.Equal("EvaluationForm: " + Product + ": ", seen[1]);
		Viewer.Run(() => Assert.False(Watcher.LogStarted));
	}

	[Fact]
	public void CheckForUpdatesNowStartsTheUpdaterWithCheckNow()
	{
		int before = UpdaterLog().Length;
		Viewer.Run(() => AssociationTests.Click("barButtonItemCheckUpdateNow"));
		Assert.True(Wait(() => UpdaterLog().Skip(before).Any(l => l.EndsWith(" /checknow"))));
	}

	[Fact]
	public void ConfigureStartsTheUpdaterForTheWindowAndTheInstallOptionIsKeptOnce()
	{
		string product = @"Software\" + Path.Combine(Company, Product);
		string guid = "{" + Guid.NewGuid() + "}";
		string options = Path.Combine(Path.Combine(@"CALVIREX\Products", guid), @"Update\Options");
		using (RegistryKey key = Registry.CurrentUser.CreateSubKey(product))
		{
			key.SetValue("InstallGUID", guid);
			key.SetValue("CheckForUpdates", "Ask");
		}
		try
		{
			IntPtr window = IntPtr.Zero;
			int before = UpdaterLog().Length;
			Viewer.Run(() =>
			{
				window = Viewer.Form.Handle;
				AssociationTests.Click("barButtonItemConfigureUpdate");
			});
			Assert.True(Wait(() => UpdaterLog().Skip(before).Any(l => l.EndsWith(" /configure " + window))));
			Assert.Equal(0, Registry.CurrentUser.OpenSubKey(options).GetValue("CheckPeriodically"));

			// an option once kept is the user's: a later install value does not replace it
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(product))
			{
				key.SetValue("CheckForUpdates", "yes");
			}
			Viewer.Run(() => AssociationTests.Click("barButtonItemCheckUpdateNow"));
			Assert.Equal(0, Registry.CurrentUser.OpenSubKey(options).GetValue("CheckPeriodically"));
		}
		finally
		{
			Registry.CurrentUser.DeleteSubKeyTree(product, false);
			Registry.CurrentUser.DeleteSubKeyTree(Path.Combine(@"CALVIREX\Products", guid), false);
		}
	}

	/// <summary>
	/// A start with /log up to its licence check, as Context runs it: the main form's load, then
	/// the step after it is shown. The check closes Context's main form, so a form of its own
	/// stands in for the shared one.
	/// </summary>
	private static List<string> StartWithLog(Func<Form, bool> answer)
	{
		MainForm own = null;
		Viewer.Run(() =>
		{
			typeof(CommandLine).GetField("_args", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new[] { "/log" });
			OpenTests.Invoke(typeof(CommandLine), "_Parse");
			own = OpenTests.NextStart();
			Assert.NotEqual(IntPtr.Zero, own.Handle);
			MainFormField.SetValue(null, own);
		});
		try
		{
			return Viewer.Windows(() =>
			{
				OpenTests.Invoke(own, "MainForm_Load", own, EventArgs.Empty);
				OpenTests.Invoke(typeof(Context), "_OnPostEvent");
			}, answer);
		}
		finally
		{
			Viewer.Run(() =>
			{
				MainFormField.SetValue(null, Viewer.Form);
				Context.StartLogOnStartup = false;
			});
		}
	}

	/// <summary>
	/// What a new start begins with: no log file chosen yet and the licence not yet read. Gives a
	/// new file name for the log.
	/// </summary>
	private static string NewStart()
	{
		Viewer.Run(() =>
		{
			typeof(Watcher).GetField("_log_file", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			typeof(LicManager).GetField("_qlm", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			// Mono's file dialog opens where it last was; that folder (another test's) may be gone,
			// and this machine has no desktop folder for it to fall back to
			Type config = typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig");
			if (config != null)
			{
				config.GetMethod("SetValue").Invoke(null, new object[] { "FileDialog", "LastFolder", Path.GetTempPath() });
			}
		});
		return Path.Combine(Path.GetTempPath(), "mv-log-" + Guid.NewGuid().ToString("N") + ".txt");
	}

	/// <summary>Types the file name into the log file dialog (Mono's) and presses Open.</summary>
	private static bool Choose(Form dialog, string file)
	{
		List<Control> all = Descendants(dialog).ToList();
		ComboBox name = all.OfType<ComboBox>().FirstOrDefault(c => c.Text == "MessageViewerLog.txt");
		Button open = all.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Open");
		if (name == null || open == null)
		{
			return false;
		}
		dialog.BeginInvoke((MethodInvoker)(() =>
		{
			name.Text = file;
			open.PerformClick();
		}));
		return true;
	}

	private static IEnumerable<Control> Descendants(Control control)
	{
		foreach (Control c in control.Controls)
		{
			yield return c;
			foreach (Control d in Descendants(c))
			{
				yield return d;
			}
		}
	}

	/// <summary>The lines the updater stand-in logs, one per start, with the words it got.</summary>
	private static string[] UpdaterLog()
	{
		string log = Path.Combine(Path.GetTempPath(), "Updater.log");
		try
		{
			return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
		}
		catch (IOException)
		{
			return new string[0];
		}
	}

	private static bool Wait(Func<bool> done)
	{
		for (int i = 0; i < 300 && !done(); i++)
		{
			Thread.Sleep(100);
		}
		return done();
	}
}
