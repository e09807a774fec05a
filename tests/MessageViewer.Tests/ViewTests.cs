using System;
using System.Reflection;
using System.Windows.Forms;

using MessageViewer;
using MessageViewer.GUI;
using Xunit;

/// <summary>Job 3: View > HTML / Plain text / Transport headers; job 6: File > Close and Exit.</summary>
public class ViewTests
{
	[Fact]
	public void ViewPlainTextShowsTheLastMessageAgainAndSavesTheChoice()
	{
		Viewer.Run(() =>
		{
			Click(Viewer.Form, "barCheckItemHTML");
			Context.OpenMailFile(Viewer.Data("test.eml"));
			Assert.StartsWith("Hello HTML in eml", BodyText(Viewer.Form));
			try
			{
				Click(Viewer.Form, "barCheckItemPlainText");
				Assert.Equal("EML test subject - MessageViewer", Viewer.Form.Text);
				Assert.StartsWith("Hello plain in eml", BodyText(Viewer.Form));
				// the settings Done saves
				Assert.True(Context.Settings.PlainTextBody);
				Assert.False(Context.Settings.TransportHeader);
			}
			finally
			{
				Click(Viewer.Form, "barCheckItemHTML");
			}
		});
	}

	[Fact]
	public void ViewTransportHeadersShowsTheHeadersAndHtmlTheBodyAgain()
	{
		Viewer.Run(() =>
		{
			Click(Viewer.Form, "barCheckItemHTML");
			Context.OpenMailFile(Viewer.Data("test.eml"));
			try
			{
				Click(Viewer.Form, "barCheckItemTransportHeader");
				Assert.StartsWith("Received: from mx.example.net by mail.example.net", BodyText(Viewer.Form));
				Assert.True(Context.Settings.TransportHeader);
				Assert.False(Context.Settings.PlainTextBody);
			}
			finally
			{
				Click(Viewer.Form, "barCheckItemHTML");
			}
			Assert.StartsWith("Hello HTML in eml", BodyText(Viewer.Form));
			Assert.False(Context.Settings.TransportHeader);
			Assert.False(Context.Settings.PlainTextBody);
		});
	}

	[Fact]
	public void FileCloseClearsTheMessage()
	{
		Viewer.Run(() =>
		{
			Context.OpenMailFile(Viewer.Data("test.eml"));
			Click(Viewer.Form, "barButtonItemClose");
			Assert.Equal("MessageViewer", Viewer.Form.Text);
			Assert.Equal(string.Empty, BodyText(Viewer.Form));
			Assert.Null(OpenTests.Field<MessageViewControl>(Viewer.Form, "messageViewControl").MailItem);
			Assert.False(OpenTests.Field<DevExpress.XtraBars.BarItem>(Viewer.Form, "barButtonItemPrint").Enabled);
			Assert.False(OpenTests.Field<DevExpress.XtraBars.BarItem>(Viewer.Form, "barButtonItemClose").Enabled);
			Assert.True(Viewer.Form.Visible);
		});
	}

	[Fact]
	public void FileExitDuringAPrintClosesTheWindowOnceThePrintIsDone()
	{
		string printed = PrintTests.PrintFolder();
		try
		{
			OwnForm(form =>
			{
				Context.OpenMailFile(Viewer.Data("rtf.msg"));
				// A print is running (the viewer control's print gives no turn to the menu here):
				// Exit is only noted.
				SetPrinting(form, true);
				Click(form, "barButtonItemExit");
				Assert.False(form.IsDisposed);
				// the print the exit waited for; it closes the window when it is done
				Click(form, "barButtonItemPrint");
				Assert.True(form.IsDisposed);
			});
			Assert.Single(System.IO.Directory.GetFiles(printed));
		}
		finally
		{
			PrintTests.PrintFolderDone(printed);
		}
	}

	[Fact]
	public void ClosingTheWindowDuringAPrintWaitsToo()
	{
		OwnForm(form =>
		{
			SetPrinting(form, true);
			form.Close();
			Assert.False(form.IsDisposed);
			SetPrinting(form, false);
			form.Close();
			Assert.True(form.IsDisposed);
		});
	}

	[Fact]
	public void AFailedPrintLeavesTheWindowFreeToClose()
	{
		OwnForm(form =>
		{
			Context.OpenMailFile(Viewer.Data("rtf.msg"));
			// the printer stand-in's folder is missing: the print fails
			Environment.SetEnvironmentVariable("MV_PRINT_DIR", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "mv-no-printer-" + Guid.NewGuid().ToString("N")));
			try
			{
				Assert.ThrowsAny<System.IO.IOException>(() => form.Print(false));
			}
			finally
			{
				Environment.SetEnvironmentVariable("MV_PRINT_DIR", null);
			}
			form.Close();
			Assert.True(form.IsDisposed);
		});
	}

	/// <summary>Raises a menu item's click as the menu does.</summary>
	internal static void Click(MainForm form, string item)
	{
		DevExpress.XtraBars.BarItem bar = OpenTests.Field<DevExpress.XtraBars.BarItem>(form, item);
		typeof(DevExpress.XtraBars.BarItem).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bar, null);
	}

	internal static string BodyText(MainForm form)
	{
		Control ax = OpenTests.Field<Control>(OpenTests.Field<MessageViewControl>(form, "messageViewControl"), "axMessageViewerCtl");
		return ax.Controls[0].Text;
	}

	/// <summary>
	/// Runs the action on the UI thread with a main form of its own as Context.MainForm, built as
	/// the next start builds it, for jobs that close the main window; the shared one is put back.
	/// </summary>
	internal static void OwnForm(Action<MainForm> action)
	{
		FieldInfo main = typeof(Context).GetField("_main_form", BindingFlags.NonPublic | BindingFlags.Static);
		Viewer.Run(() =>
		{
			MainForm own = OpenTests.NextStart();
			main.SetValue(null, own);
			try
			{
				own.Show();
				action(own);
			}
			finally
			{
				main.SetValue(null, Viewer.Form);
				if (!own.IsDisposed)
				{
					own.Dispose();
				}
			}
		});
	}

	private static void SetPrinting(MainForm form, bool printing)
	{
		typeof(MainForm).GetField("printing", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, printing);
	}
}
