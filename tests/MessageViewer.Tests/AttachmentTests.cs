using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using MessageViewer;
using MessageViewer.GUI;
using MessageViewer.Helpers;
using Xunit;

/// <summary>
/// Job 5: the attachments of the header page. Mono hands the page's click handlers no mouse
/// position, so no click on an entry reaches them: each test picks the attachment as a click on
/// its entry of the page does and calls the handler the click or its context menu reaches.
/// </summary>
public class AttachmentTests
{
	[Fact]
	public void OpeningAnAttachmentWritesItToATempFolderForTheShell()
	{
		string[] before = Saved();
		List<string> seen = Viewer.Windows(() => OpenTests.Invoke(Choose("report.txt"), "openToolStripMenuItem_Click", null, EventArgs.Empty));
		string file = Saved().Except(before).Single();
		Assert.Equal("report.txt", Path.GetFileName(file));
		Assert.Equal("report body 42", File.ReadAllText(file));
		// no program is set to open a text file here: the shell's refusal is the can't-open error
		Assert.All(seen, s => Assert.Contains(Localizer.ErrCantOpenAttachment, s));
	}

	[Fact]
	public void SaveToFolderWritesIntoTheChosenFolderAndKeepsAFileOfThatName()
	{
		string folder = Folder();
		Viewer.Run(() => Context.LastFolderToSave = folder);
		for (int i = 0; i < 2; i++)
		{
			List<string> seen = Viewer.Windows(() => OpenTests.Invoke(Choose("report.txt"), "saveToolStripMenuItem_Click", null, EventArgs.Empty),
				f => Press(f, "OK"));
			Assert.Empty(seen);
		}
		Assert.Equal(new[] { "report (1).txt", "report.txt" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
		Assert.Equal("report body 42", File.ReadAllText(Path.Combine(folder, "report (1).txt")));
		Directory.Delete(folder, true);
	}

	[Fact]
	public void SaveAsReplacesTheChosenFile()
	{
		string folder = Folder();
		File.WriteAllText(Path.Combine(folder, "report.txt"), "older");
		Viewer.Run(() => Context.LastFolderToSave = folder);
		// the dialog offers the attachment's name in the last folder; saving over a file asks first (OK)
		List<string> seen = Viewer.Windows(() => OpenTests.Invoke(Choose("report.txt"), "saveAsToolStripMenuItem_Click", null, EventArgs.Empty),
			f => Press(f, "Save") || Press(f, "OK"));
		Assert.Empty(seen);
		Assert.Equal(new[] { "report.txt" }, Directory.GetFiles(folder).Select(Path.GetFileName));
		Assert.Equal("report body 42", File.ReadAllText(Path.Combine(folder, "report.txt")));
		Directory.Delete(folder, true);
	}

	/// <summary>
	/// Opens test.eml and makes the named attachment the active one, as a click on its entry
	/// ("attdiv" and its index) in the header page does; gives the header control.
	/// </summary>
	private static MessageHeaderControl Choose(string name)
	{
		Context.OpenMailFile(Viewer.Data("test.eml"));
		MessageHeaderControl header = OpenTests.Field<MessageHeaderControl>(OpenTests.Field<MessageViewControl>(Viewer.Form, "messageViewControl"), "messageHeaderControl");
		string html = (string)OpenTests.Invoke(header, "_PrepareAttachmentsHtml", header.MailItem);
		Match entry = Regex.Match(html, "<div id='attdiv(\\d+)'[^>]*>(<img[^>]*>)?" + Regex.Escape(name) + "</div>");
		Assert.True(entry.Success);
		typeof(MessageHeaderControl).GetField("_active_attachment", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.SetValue(header, int.Parse(entry.Groups[1].Value));
		return header;
	}

	/// <summary>The attachments written to the viewer's temp folders so far.</summary>
	private static string[] Saved()
	{
		string root = TempFolder.ApplicationTempFolder;
		return Directory.Exists(root) ? Directory.GetFiles(root, "*.txt", SearchOption.AllDirectories) : new string[0];
	}

	private static string Folder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "mv-save-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	/// <summary>Presses the dialog's button of that caption once the current pass is over.</summary>
	private static bool Press(Form form, string button)
	{
		Button b = All(form).OfType<Button>().FirstOrDefault(c => c.Text.Replace("&", string.Empty) == button);
		if (b == null)
		{
			return false;
		}
		form.BeginInvoke((MethodInvoker)(() => b.PerformClick()));
		return true;
	}

	private static IEnumerable<Control> All(Control parent)
	{
		foreach (Control c in parent.Controls)
		{
			yield return c;
			foreach (Control d in All(c))
			{
				yield return d;
			}
		}
	}
}
