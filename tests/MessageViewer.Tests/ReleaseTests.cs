using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using MessageViewer;
using MessageViewer.License;
using Xunit;

/// <summary>Job 13: /release gives the licence back (for an uninstall) and logs what the release said.</summary>
public class ReleaseTests
{
	[Fact]
	public void ReleaseIsRefusedWithoutAKeyAppendsTheLicenceLogAndOpensNoWindow()
	{
		string log = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
			@"Zaltenor LLC\" + LocalizedResources.GetText12() + @"\QlmLog"), "QlmLog.txt");
		string before = File.Exists(log) ? File.ReadAllText(log) : string.Empty;
		List<string> seen;
		try
		{
			Viewer.Run(() =>
			{
				typeof(CommandLine).GetField("_args", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new[] { "/release" });
				OpenTests.Invoke(typeof(CommandLine), "_Parse");
				Assert.True(Context.ReleaseLicense);
			});
			seen = Viewer.Windows(() => Context.Run());
		}
		finally
		{
			Viewer.Run(() => Context.ReleaseLicense = false);
		}
		Assert.Empty(seen);
		string text = File.ReadAllText(log);
		Assert.StartsWith(before, text);
		// no licence key was ever taken by the server, so there is none to give back
		Assert.Contains("QLM5LicProtector.Deactivate: #ActivationKey does not exist.", text.Substring(before.Length));
		Viewer.Run(() =>
		{
			Assert.Same(Viewer.Form, Context.MainForm);
			Assert.Equal(LicType.Expired, LicManager.License);
		});
	}
}
