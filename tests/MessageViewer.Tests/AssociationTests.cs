using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

using MessageViewer;
using MessageViewer.GUI;
using Xunit;

/// <summary>
/// Job 8: file associations for .msg and .eml. Off Windows the facade keeps them in the registry
/// (Mono keeps one of its own); the key names are hidden behind the string table, so the tests
/// name them through it too. The shell's notice of a change (shell32) is missing here.
/// </summary>
public class AssociationTests
{
	private static readonly string[] Extensions = { ".msg", ".eml" };

	// what FileAssociationRegistry reads (the user's choice per extension) and writes under
	private static readonly string UserBase = Strings.StringTable.GetString(1497785571);
	private static readonly string UserBaseClass = Strings.StringTable.GetString(1497785438);
	private static readonly string Classes = Strings.StringTable.GetString(1497785444);
	private static readonly string AppValue = Strings.StringTable.GetString(1497785349);
	private static readonly string FileExts = Strings.StringTable.GetString(1497785398);

	[Fact]
	public void CheckFileAssociationsOpensTheFormWhenTheyAreNotThisViewers()
	{
		Clean();
		List<string> seen = Viewer.Windows(() => Click("barButtonItemCheckFileAssociations"));
		Assert.Equal(new[] { "FileAssociationsForm: File associations: " }, seen);
	}

	[Fact]
	public void CheckFileAssociationsSaysSoWhenTheyAreAlreadyThisViewers()
	{
		Clean();
		try
		{
			foreach (string ext in Extensions)
			{
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(UserBase + ext))
				{
					key.SetValue(AppValue, Application.ExecutablePath);
				}
			}
			List<string> seen = Viewer.Windows(() => Click("barButtonItemCheckFileAssociations"));
			Assert.Equal(new[] { "MessageBoxForm: " + Localizer.FormCaptionInfo + ": " + Localizer.Form_FileAssoc_Already }, seen);
		}
		finally
		{
			Clean();
		}
	}

	[Fact]
	public void OkWritesTheViewerIntoTheRegistryForBothExtensions()
	{
		Clean();
		try
		{
			// the user's classes key, which a Windows profile always has
			Registry.CurrentUser.CreateSubKey(UserBaseClass).Close();
			List<string> seen = Viewer.Windows(() => FileAssociationsForm.Run(), f => f is FileAssociationsForm && Press(f, "OK"));
			// each write is followed by the shell's notice, which this machine lacks: one error each
			Assert.Equal(2, seen.Count);
			Assert.All(seen, s => Assert.Contains("shell32", s));
			foreach (string ext in Extensions)
			{
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(UserBaseClass + "\\" + Classes + "\\" + ext))
				{
					Assert.Equal(Application.ExecutablePath, key.GetValue(AppValue));
					using (RegistryKey exts = key.OpenSubKey(FileExts))
					{
						Assert.Equal(new[] { Application.ExecutablePath }, exts.GetValueNames());
					}
				}
			}
		}
		finally
		{
			Clean();
		}
	}

	[Fact]
	public void DontCheckAtStartUpEndsTheFirstStartNotice()
	{
		Clean();
		bool need = false;
		Viewer.Run(() => need = Context.Settings.NeedToCheckFileAssoc);
		try
		{
			Viewer.Run(() =>
			{
				Context.Settings.NeedToCheckFileAssoc = true;
				Assert.True(FileAssociationsForm.IsNeedToShow);
			});
			// ticked, then the form is closed without OK
			Viewer.Windows(() => FileAssociationsForm.Run(), f =>
			{
				f.Controls.OfType<CheckBox>().Single(c => c.Text == "Don't check at start-up").Checked = true;
				return false;
			});
			Viewer.Run(() =>
			{
				Assert.False(Context.Settings.NeedToCheckFileAssoc);
				Assert.False(FileAssociationsForm.IsNeedToShow);
			});
		}
		finally
		{
			Viewer.Run(() => Context.Settings.NeedToCheckFileAssoc = need);
		}
	}

	/// <summary>Raises a menu item's click as the menu does.</summary>
	internal static void Click(string item)
	{
		DevExpress.XtraBars.BarItem bar = OpenTests.Field<DevExpress.XtraBars.BarItem>(Viewer.Form, item);
		typeof(DevExpress.XtraBars.BarItem).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bar, null);
	}

	/// <summary>Presses the window's button of that text once the current pass is over.</summary>
	internal static bool Press(Form form, string button)
	{
		Button b = form.Controls.OfType<Button>().FirstOrDefault(c => c.Text == button);
		if (b == null)
		{
			return false;
		}
		form.BeginInvoke((MethodInvoker)(() => b.PerformClick()));
		return true;
	}

	private static void Clean()
	{
		foreach (string ext in Extensions)
		{
			Registry.CurrentUser.DeleteSubKeyTree(UserBase + ext, false);
		}
		Registry.CurrentUser.DeleteSubKeyTree(UserBaseClass, false);
	}
}
