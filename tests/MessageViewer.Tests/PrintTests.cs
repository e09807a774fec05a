using System;
using System.IO;
using System.Linq;
using System.Reflection;

using MessageViewer;
using MessageViewer.GUI;
using Xunit;

/// <summary>
/// Job 4: printing. The viewer control prints, and its stand-in writes the print to a file in
/// MV_PRINT_DIR. An RTF body goes to it straight; other bodies are first put together with the
/// header into one page in a temp folder through SmartFormats, which the print's browser loads and
/// which is removed once the print is done.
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
		(string page, string printed, string[] data) = Assemble("html.msg", () => ViewTests.Click(Viewer.Form, "barButtonItemPrint"));
		Assert.Contains("Subject: HTML msg subject", printed);
		Assert.Contains(">HTML msg subject<", page);
		Assert.Contains("Anna Sender &#060anna@example.org&#062", page);
		Assert.Contains("Bob To &#060bob@example.org&#062; Carl To &#060carl@example.org&#062", page);
		Assert.Contains("Dora Cc &#060dora@example.org&#062", page);
		// the attached file is listed, the picture the body shows is not: the body shows it from
		// the page's data folder
		Assert.Contains("<tr><td>notes.txt</td></tr>", page);
		Assert.DoesNotContain("<tr><td>pic.png</td></tr>", page);
		Assert.Matches("<img src=\"[^\"/]+\\.data/pic\\.png\">", page);
		Assert.Equal(new[] { "pic.png" }, data);
		Assert.Contains("<p>Hello <b>HTML</b> in msg &amp; more</p>", page);
	}

	[Fact]
	public void TransportHeadersArePrintedInPlaceOfTheBody()
	{
		(string page, string printed, _) = Assemble("test.eml", () =>
		{
			MessageViewControl view = OpenTests.Field<MessageViewControl>(Viewer.Form, "messageViewControl");
			MailPrinter.PrintMail(OpenTests.Field<AxMVCOM.AxMessageViewerCtl>(view, "axMessageViewerCtl"), view.MailItem, false, false, true);
		});
		Assert.Contains("Subject: EML test subject", printed);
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
	/// Opens the message and prints it; gives the page the print put together, the files of its data
	/// folder and what the viewer control printed once the browser had loaded that page. The print
	/// removes its temp folder when it is done, so the viewer control notes them as it prints.
	/// </summary>
	private static (string page, string printed, string[] data) Assemble(string file, Action print)
	{
		string printed = PrintFolder();
		FieldInfo control = typeof(MessageViewControl).GetField("axMessageViewerCtl", BindingFlags.NonPublic | BindingFlags.Instance);
		PageNoter noter = null;
		object own = null;
		try
		{
			Viewer.Run(() =>
			{
				MessageViewControl view = OpenTests.Field<MessageViewControl>(Viewer.Form, "messageViewControl");
				own = control.GetValue(view);
				noter = new PageNoter();
				control.SetValue(view, noter);
				Context.OpenMailFile(Viewer.Data(file));
				print();
			});
			return (noter.Page, File.ReadAllText(Directory.GetFiles(printed).Single()), noter.Data);
		}
		finally
		{
			Viewer.Run(() =>
			{
				control.SetValue(OpenTests.Field<MessageViewControl>(Viewer.Form, "messageViewControl"), own);
				noter.Dispose();
			});
			PrintFolderDone(printed);
		}
	}

	/// <summary>The viewer control, noting the print's temp folder as it is asked to print.</summary>
	private sealed class PageNoter : AxMVCOM.AxMessageViewerCtl
	{
		private readonly string[] before = Directory.Exists(Zaltenor.Toys.TempFolder.ProcessFolder) ? Directory.GetDirectories(Zaltenor.Toys.TempFolder.ProcessFolder) : new string[0];

		public string Page;

		public string[] Data;

		public override void PrintOut(bool dialog)
		{
			// the content file and the page made of it and the header, and the data folder's files
			string folder = Directory.GetDirectories(Zaltenor.Toys.TempFolder.ProcessFolder).Except(before).Single();
			Page = Directory.GetFiles(folder, "*.htm").Select(File.ReadAllText).OrderBy(t => t.Length).Last();
			Data = Directory.GetDirectories(folder).SelectMany(Directory.GetFiles).Select(Path.GetFileName).ToArray();
			base.PrintOut(dialog);
		}
	}
}
