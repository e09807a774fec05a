// Stand-in for AxMVCOM, the viewer control of the COM message library MVCOM: shows the body of a
// MailItem as text in a TextBox. PrintOut stands in for printing: there is no printer here, so it
// writes what it would print to a text file in MV_PRINT_DIR, or the temp folder when that is unset.
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using MVCOM;

namespace AxMVCOM
{
	public class AxMessageViewerCtl : Control, ISupportInitialize
	{
		private readonly TextBox _text;
		private MailItem _mail;
		private bool _plainTextBody;
		private bool _transportHeader;

		public AxMessageViewerCtl()
		{
			_text = new TextBox();
			_text.Multiline = true;
			_text.ReadOnly = true;
			_text.ScrollBars = ScrollBars.Both;
			_text.Dock = DockStyle.Fill;
			Controls.Add(_text);
		}

		// Kept as given; the stand-in has no state of its own to restore.
		public AxHost.State OcxState { get; set; }

		public bool PlainTextBody
		{
			get { return _plainTextBody; }
			set { _plainTextBody = value; ShowBody(); }
		}

		public bool TransportHeader
		{
			get { return _transportHeader; }
			set { _transportHeader = value; ShowBody(); }
		}

		public MailItem MailItem
		{
			get { return _mail; }
			set { _mail = value; ShowBody(); }
		}

		public void Clear()
		{
			_mail = null;
			_text.Text = string.Empty;
		}

		// The header lines and the body as shown go to MVCOM-print-<time>.txt; no dialog is shown.
		public virtual void PrintOut(bool dialog)
		{
			if (_mail == null) { return; }
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("Subject: " + _mail.Subject);
			sb.AppendLine("From: " + _mail.From);
			sb.AppendLine("Date: " + _mail.SubmitTime);
			sb.AppendLine("To: " + Join(_mail.To));
			sb.AppendLine("Cc: " + Join(_mail.CC));
			sb.AppendLine("Attachments: " + Join(_mail.Attachments));
			sb.AppendLine();
			sb.AppendLine(BodyAsText());
			string folder = Environment.GetEnvironmentVariable("MV_PRINT_DIR");
			if (string.IsNullOrEmpty(folder)) { folder = Path.GetTempPath(); }
			string file = Path.Combine(folder, "MVCOM-print-" + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".txt");
			File.WriteAllText(file, sb.ToString(), Encoding.UTF8);
			LibraryClass.Log("printed to " + file);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		private void ShowBody()
		{
			_text.Text = BodyAsText();
		}

		// Transport headers, else the plain body, else the text of the HTML or RTF body.
		private string BodyAsText()
		{
			if (_mail == null) { return string.Empty; }
			if (_transportHeader)
			{
				IMailProperty p = _mail.Properties.ItemByTag(PropTags.PR_TRANSPORT_MESSAGE_HEADERS);
				return p == null ? string.Empty : p.Value.Replace("\r\n", "\n").Replace("\n", "\r\n");
			}
			BodyType t = _plainTextBody ? BodyType.btText : (BodyType)_mail.GetProperBodyType();
			if (t == BodyType.btHTML) { return BodyText.FromHtml(_mail.GetBody(t)); }
			if (t == BodyType.btRTF) { return BodyText.FromRtf(_mail.GetBody(t)); }
			return _mail.GetBody(BodyType.btText).Replace("\r\n", "\n").Replace("\n", "\r\n");
		}

		private static string Join(System.Collections.IEnumerable items)
		{
			StringBuilder sb = new StringBuilder();
			foreach (object o in items)
			{
				if (sb.Length != 0) { sb.Append("; "); }
				AttachmentItem a = o as AttachmentItem;
				sb.Append(a != null ? a.Name : o.ToString());
			}
			return sb.ToString();
		}
	}
}
