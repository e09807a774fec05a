using System;
using System.IO;
using System.Linq;
using System.Threading;

using MessageViewer;
using MessageViewer.GUI;
using Xunit;

/// <summary>
/// Job 4: printing. An RTF body is printed by the viewer control, whose stand-in writes the print to
/// a file in MV_PRINT_DIR. Other bodies are put together with the header into one page through
/// SmartFormats and handed to a browser, which never loads a page under Mono: that page is taken
/// from the temp folder while MailPrinter waits for the browser.
/// </summary>
public class PrintTests
{
	[Fact]
	public void FilePrintHandsAnRtfMessageToTheViewerControl()
	{
		string printed = PrintFolder();
		try
		{
			Viewer.Run(() =>
			{
				Context.OpenMailFile(Viewer.Data("rtf.msg"));
				ViewTests.Click(Viewer.Form, "barButtonItemPrint");
				Assert.Equal(Localizer.TextAppReady, Viewer.Form.StatusText);
			});
			string text = File.ReadAllText(Directory.GetFiles(printed).Single());
			Assert.Contains("Subject: RTF msg subject", text);
			Assert.Contains("Cc: Dora Cc <dora@example.org>", text);
			Assert.Contains("Hello RTF in msg", text);
		}
		finally
		{
			PrintFolderDone(printed);
		}
	}

	[Fact]
	public void AnHtmlMessageIsPrintedAsOnePageOfHeaderAndBody()
	{
		string page = Assemble("html.msg", false, false);
		Assert.Contains(">HTML msg subject<", page);
		Assert.Contains("Anna Sender &#060anna@example.org&#062", page);
		Assert.Contains("Bob To &#060bob@example.org&#062; Carl To &#060carl@example.org&#062", page);
		Assert.Contains("Dora Cc &#060dora@example.org&#062", page);
		// the attached file is listed, the picture the body shows is not
		Assert.Contains("<tr><td>notes.txt</td></tr>", page);
		Assert.DoesNotContain("pic.png", page);
		Assert.Contains("<p>Hello <b>HTML</b> in msg &amp; more</p>", page);
	}

	[Fact]
	public void TransportHeadersArePrintedInPlaceOfTheBody()
	{
		string page = Assemble("test.eml", false, true);
		Assert.Contains(">EML test subject<", page);
		Assert.Contains("Received: from mx.example.net by mail.example.net", page);
		Assert.Contains("From: &quot;Eve Eml&quot; &lt;eve@example.net&gt;", page);
		Assert.DoesNotContain("Hello <i>HTML</i> in eml", page);
	}

	[Fact]
	public void SilentPrintPrintsTheMessageAndClosesTheViewer()
	{
		string printed = PrintFolder();
		string folder = Environment.CurrentDirectory;
		bool plain = Context.PlainTextBody;
		try
		{
			// A path starting with '/' is taken for a switch: the file is given relative, as a
			// Windows path never starts so.
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
			ViewTests.OwnForm(form =>
			{
				Context.PlainTextBody = false;
				typeof(CommandLine).GetField("_args", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
					.SetValue(null, new[] { "/s", Path.Combine("data", "rtf.msg") });
				OpenTests.Invoke(typeof(CommandLine), "_Parse");
				Assert.True(Context.Silent);
				try
				{
					OpenTests.Invoke(typeof(CommandLine), "_Context_EventPostInit", null, EventArgs.Empty);
				}
				finally
				{
					Context.Silent = false;
					Context.Printing = false;
				}
				Assert.True(form.IsDisposed);
			});
			Assert.Contains("Subject: RTF msg subject", File.ReadAllText(Directory.GetFiles(printed).Single()));
		}
		finally
		{
			Environment.CurrentDirectory = folder;
			Context.PlainTextBody = plain;
			PrintFolderDone(printed);
		}
	}

	/// <summary>An empty folder the viewer control's prints go to.</summary>
	internal static string PrintFolder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "mv-print-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		Environment.SetEnvironmentVariable("MV_PRINT_DIR", folder);
		return folder;
	}

	internal static void PrintFolderDone(string folder)
	{
		Environment.SetEnvironmentVariable("MV_PRINT_DIR", null);
		Directory.Delete(folder, true);
	}

	/// <summary>
	/// Opens the message and runs MailPrinter on it as the viewer's print does, on a thread of its
	/// own, as it waits for the browser for good here; gives the page it put together.
	/// </summary>
	private static string Assemble(string file, bool plainText, bool transportHeaders)
	{
		MVCOM.MailItem mail = null;
		AxMVCOM.AxMessageViewerCtl control = null;
		Viewer.Run(() =>
		{
			Context.OpenMailFile(Viewer.Data(file));
			MessageViewControl view = OpenTests.Field<MessageViewControl>(Viewer.Form, "messageViewControl");
			mail = view.MailItem;
			control = OpenTests.Field<AxMVCOM.AxMessageViewerCtl>(view, "axMessageViewerCtl");
		});
		string root = Zaltenor.Toys.TempFolder.ProcessFolder;
		string[] before = Directory.Exists(root) ? Directory.GetDirectories(root) : new string[0];
		Thread printer = new Thread(() => MailPrinter.PrintMail(control, mail, false, plainText, transportHeaders));
		printer.SetApartmentState(ApartmentState.STA);
		printer.IsBackground = true;
		printer.Start();
		try
		{
			for (int i = 0; i < 300; i++)
			{
				Thread.Sleep(100);
				foreach (string folder in (Directory.Exists(root) ? Directory.GetDirectories(root) : new string[0]).Except(before))
				{
					// the content file and, once saved, the page made of it and the header
					string[] pages = Directory.GetFiles(folder, "*.htm").Select(File.ReadAllText).OrderBy(t => t.Length).ToArray();
					if (pages.Length == 2 && pages[1].TrimEnd().EndsWith("</html>"))
					{
						Directory.Delete(folder, true);
						return pages[1];
					}
				}
			}
			throw new TimeoutException("no page put together");
		}
		finally
		{
			printer.Abort();
		}
	}
}
