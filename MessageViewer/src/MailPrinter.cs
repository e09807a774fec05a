using System;
using System.Windows.Forms;
using System.Threading;

using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Zaltenor.SmartFormats;
using Zaltenor.Toys;
using System.Runtime.InteropServices;

/// <summary>
/// Print current message to system printer
/// </summary>
internal sealed class MailPrinter
{
	#region Fields

	static Factory _convert;

	#endregion Fields

	#region Constructors

	/// <summary>
	/// Default constructor just calls base.
	/// </summary>
	public MailPrinter()
	{
	}

	#endregion Constructors

	#region Methods

	#region GetFactory
	/// <summary>
	/// Builds the convert factory if necessary.
	/// </summary>
	/// <returns></returns>
	protected static Factory GetFactory()
	{
		// The factory is built once and cached for the process, so activation runs only on the
		// first call.
		if (_convert == null)
		{
			Factory.Activate("SMARTFORMATS-LICENSE-KEY");
			_convert = new Factory(false);
		}
		return _convert;
	}
	#endregion GetFactory

	#region PrintMail
	/// <summary>
	/// Initial print entry. Starts printing.
	/// </summary>
	/// <param name="_AxMessageViewerCtl">The viewer control that prints</param>
	public static void PrintMail(AxMVCOM.AxMessageViewerCtl _AxMessageViewerCtl,MVCOM.MailItem mailItem,
		bool printPreview, bool outlookSanitize,bool expandHeaders)
	{
		string folder = String.Empty;
		// Build HTML for main window
		string mainHtml = MessageViewer.GUI.MessageHeaderControl._PrepareHtml(mailItem);
		// save as content
		folder = TempFolder.CreateFolder();
		// A random name keeps the content file and the merged page from colliding inside the same
		// temp folder.
		string tempFile = Path.Combine(folder,Path.GetRandomFileName() + ".htm");
		// Writes the body HTML to tempFile; inline attachments go to a sibling "<name>.data"
		// folder in the same temp folder.
		_PrepareContent(mailItem,tempFile,outlookSanitize,expandHeaders);

		IMerger merge = GetFactory().GetMerger("formatmail");

		IConvData htmlTemplate = ConvData.CreateFromString(mainHtml);
		IConvData htmlData = ConvData.CreateFromFile(tempFile);

		// The merged page sits beside the content file, so relative "<name>.data" references
		// resolve from it.
		string sAssembled = Path.Combine(folder,Path.GetRandomFileName() + ".htm");

		IConvData conv = merge.Merge(htmlTemplate,htmlData);
		try
		{
			conv.Save(sAssembled);
		}
		finally
		{
			// conv is disposed even when Save throws.
			if (conv != null)
			{
				conv.Dispose();			
			}
		}

		// now preview
		PrintBrowser browser = new PrintBrowser(folder,printPreview,_AxMessageViewerCtl);
		browser.Url = new Uri(sAssembled);
		// Pumps messages so the page can load. The loop ends only when OnDocumentCompleted sets
		// isDone.
		while (!browser.isDone)
		{
			Application.DoEvents();
			Thread.Sleep(100);
		}
		// The print is done: disposing the browser deletes the temp folder with the mail's content.
		browser.Dispose();
	}
	#endregion PrintMail

	#region GetTargetFilename
	/// <summary>
	/// Embedded items use the display name, for example "Report" becomes "Report.eml"; other
	/// attachments keep their file name.
	/// </summary>
	private static string GetTargetFilename(MVCOM.AttachmentItem item)
	{
		MVCOM.AttachmentType tType = (MVCOM.AttachmentType)item.Type;
		string fileName = String.Empty;
		if (MVCOM.AttachmentType.olEmbeddeditem == tType) // use display name
		{
			fileName = item.Name + ".eml";
		}
		else
		{
			fileName = item.FileName;
		}
		return fileName;
	}
	#endregion GetTargetFilename

	#region IsInsideFolder
	private static bool IsInsideFolder(string folder, string path)
	{
		// The trailing separator stops "C:\t\a.data" from matching "C:\t\a.database\x". Case is
		// ignored, as it is in Windows paths.
		string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
		return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
	}
	#endregion IsInsideFolder

	#region GetTransportHeaders
	/// <summary>
	/// Returns an empty string when the message has no transport headers.
	/// </summary>
	private static string GetTransportHeaders(MVCOM.MailItem item)
	{
		string headers = String.Empty;
		MVCOM.IMailProperties props = item.Properties;
		MVCOM.IMailProperty headerProp = props.ItemByTag(MVCOM.PropTags.PR_TRANSPORT_MESSAGE_HEADERS);
		if (headerProp == null)
		{
			headers = String.Empty;
		}
		else
		{
			headers = headerProp.Value;
		}
		return headers;
	}
	#endregion GetTransportHeaders

	#region _PrepareContent
	private static void _PrepareContent(MVCOM.MailItem item,string contentFile,bool outlooksanitize,bool expandHeaders)
	{
		// check for attachments
		string tempName = Path.GetFileNameWithoutExtension(contentFile);
		string directory = Path.GetDirectoryName(contentFile);

		// Sanitizing forces plain text, so the body is converted instead of scanned for cid
		// references.
		int bodyType = outlooksanitize? (int)MVCOM.BodyType.btText : item.GetProperBodyType();
		string htmlBody = item.GetBody(bodyType);
		if (expandHeaders)
		{
			// Get the transport headers.
			string hdrs = GetTransportHeaders(item);
			// _convert is read directly below, so GetFactory must run first.
			GetFactory(); // JIT convert in case it's not ready
			htmlBody = _convert.ConvertString(hdrs,"highlight","formatmail");
		}
		else if (bodyType == (int)MVCOM.BodyType.btText)
		{
			// just convert
			GetFactory(); // JIT convert in case it's not ready
			htmlBody = _convert.ConvertString(htmlBody,"highlight","formatmail");
		}
		else
		{
			// Any failure here keeps htmlBody as it is, and the file is still written so preview
			// goes ahead.
			try
			{
				// find body references and rename files to my convention: group 1 is the whole
				// src="cid://<position>-<content id> up to its closing quote, group 2 the position
				MatchCollection mc = Regex.Matches(htmlBody, @"(src=\""cid:\/\/(\d+)-[^\""]*)", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.Multiline);
				string contentFolder = tempName + ".data";
				string savePath = Path.Combine(directory,contentFolder);
				if (!Directory.Exists(savePath))
				{
					Directory.CreateDirectory(savePath);
				}
				// save attachments
				MVCOM.Attachments atts = item.Attachments;
				// Ensures each attachment is saved once even when the body references it several
				// times.
				List<string> alreadyDone = new List<string>();

				// search in html source for switch
				foreach (Match m in mc)
				{
					if (m.Success && m.Groups.Count > 2)
					{
						int n = 0;
						// n is the attachment's position counted from 0 and compared with the cid
						// position.
						foreach (MVCOM.AttachmentItem att in atts)
						{
							string attId = n.ToString();
							
							if (attId.Equals(m.Groups[2].Value))
							{
								// GetFileName drops directory parts of the name. The
								// IsInsideFolder check then keeps the save inside the data folder.
								string targetFile = Path.GetFileName(GetTargetFilename(att));
								targetFile = Path.Combine(contentFolder,targetFile);
								string saveTo = Path.Combine(directory,targetFile);

								if (IsInsideFolder(savePath,saveTo))
								{
									if (!alreadyDone.Contains(attId))
									{
										att.Save(saveTo);
										alreadyDone.Add(attId);
									}
									// finally adjust the html
									htmlBody = htmlBody.Replace(m.Groups[1].Value,"src=\"" + System.Net.WebUtility.HtmlEncode(targetFile));
								}
								break;
							}
							n ++;
							if (Marshal.IsComObject(att)) Marshal.ReleaseComObject(att);
						}
					}
				}
				if (Marshal.IsComObject(atts)) Marshal.ReleaseComObject(atts);
			}
			catch // don't allow bad stuff to prevent print preview 
			{
			}
		}
		// now save this as a file prefixed with the cid
		{
			// File.Create overwrites an existing file. The text is written as UTF-8.
			using (FileStream outstream = File.Create(contentFile))
			{
				StreamWriter sw = new StreamWriter(outstream,Encoding.UTF8);
				sw.Write(htmlBody);
				sw.Flush();
				sw.Close();
			}
		}
	}
	#endregion _PrepareContent

	#endregion Methods

	#region PrintBrowser
	sealed class PrintBrowser : WebBrowser
	{
		#region Fields

		private string _folder;
		private bool _printPreview;
		private AxMVCOM.AxMessageViewerCtl _AxMessageViewerCtl;
		public bool isDone;
	
		#endregion Fields

		#region Ctor

		/// <summary>
		/// Constructor. Takes a directory to scan and delete from when
		/// done with print process.
		/// </summary>
		/// <param name="folder">The directory to scan</param>
		/// <param name="printpreview">Whether to show print preview</param>
		public PrintBrowser(string folder,bool printpreview,AxMVCOM.AxMessageViewerCtl _AxMessageViewerCtl)
		{
			_folder = folder;
			_printPreview = printpreview;
			this._AxMessageViewerCtl = _AxMessageViewerCtl;
			// Keeps script errors in the mail HTML from raising dialogs.
			this.ScriptErrorsSuppressed = true;
		}

		#endregion Ctor

		#region Method

		#region Dispose
		/// <summary>
		/// Normal dispose pattern with added scrubbing of the directory.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// The folder is deleted only on the first dispose, before the base call marks the
			// control disposed. Delete failures are ignored.
			if (!this.IsDisposed && !string.IsNullOrEmpty(_folder))
			{
				try
				{
					Directory.Delete(_folder, true);
				}
				catch
				{
				}
			}
			base.Dispose(disposing);
		}
		#endregion Dispose

		#region OnDocumentCompleted
		/// <summary>
		/// When HTML is loaded, show print preview.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnDocumentCompleted(WebBrowserDocumentCompletedEventArgs e)
		{
			// Printing goes through the viewer control, not this browser. Setting isDone
			// afterwards releases the wait loop in PrintMail.
			this._AxMessageViewerCtl.PrintOut(_printPreview);
			isDone = true;
		}

		#endregion OnDocumentCompleted

		#endregion Method
	}
	#endregion PrintBrowser
}
