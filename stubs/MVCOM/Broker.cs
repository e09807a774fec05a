// Stand-in for the COM message library MVCOM: the broker that reads message files (Broker /
// BrokerClass). .msg files are read by MsgReader.Outlook.Storage.Message, .eml files by
// MsgReader.Mime.Message.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MsgReader.Mime.Header;
using Outlook = MsgReader.Outlook;

namespace MVCOM
{
	public interface Broker
	{
		void AddFile(string path, bool replace);
		MailItem Read();
		void Clear();
	}

	public class BrokerClass : Broker
	{
		private readonly Queue<string> _files = new Queue<string>();

		// replace drops the files added before.
		public void AddFile(string path, bool replace)
		{
			if (replace) { _files.Clear(); }
			_files.Enqueue(path);
			LibraryClass.Log("file added: " + path);
		}

		// Reads the next added file: null when none is left or the file holds no message; a file
		// that can't be read throws.
		public MailItem Read()
		{
			if (_files.Count == 0) { return null; }
			string path = _files.Dequeue();
			try
			{
				byte[] data = File.ReadAllBytes(path);
				bool compound = data.Length >= 4 && data[0] == 0xD0 && data[1] == 0xCF && data[2] == 0x11 && data[3] == 0xE0;
				MailItem mail = compound ? FromMsg(new Outlook.Storage.Message(new MemoryStream(data), FileAccess.Read, false)) : FromEml(data);
				LibraryClass.Log((mail == null ? "no message in " : "read ") + path);
				return mail;
			}
			catch (Exception e)
			{
				LibraryClass.Log("can't read " + path + ": " + e.Message);
				throw;
			}
		}

		public void Clear()
		{
			_files.Clear();
		}

		private static MailItem FromMsg(Outlook.Storage.Message m)
		{
			MailItem mail = new MailItem();
			mail.Subject = m.Subject ?? string.Empty;
			if (m.SentOn.HasValue) { mail.Sent = m.SentOn.Value.LocalDateTime; }
			mail.Html = m.BodyHtml;
			mail.Rtf = m.BodyRtf;
			mail.Text = m.BodyText;
			MailProperties p = mail.Properties;
			if (m.Sender != null)
			{
				mail.From = RecipientItem.Format(m.Sender.DisplayName, m.Sender.Email);
				p.Set(PropTags.PR_SENDER_NAME_W, m.Sender.DisplayName);
				p.Set(PropTags.PR_SENDER_EMAIL_ADDRESS_W, m.Sender.Email);
				p.Set(PropTags.PR_SENDER_ADDRTYPE_W, string.IsNullOrEmpty(m.Sender.Email) ? null : (m.Sender.Email.Contains("@") ? "SMTP" : "EX"));
			}
			if (m.SenderRepresenting != null)
			{
				p.Set(PropTags.PR_SENT_REPRESENTING_NAME_W, m.SenderRepresenting.DisplayName);
				p.Set(PropTags.PR_SENT_REPRESENTING_EMAIL_ADDRESS_W, m.SenderRepresenting.Email);
				p.Set(PropTags.PR_SENT_REPRESENTING_ADDRTYPE_W, m.SenderRepresenting.AddressType);
			}
			p.Set(PropTags.PR_TRANSPORT_MESSAGE_HEADERS, m.TransportMessageHeaders);
			foreach (Outlook.Storage.Recipient r in m.Recipients)
			{
				if (r.Type == Outlook.RecipientType.To) { mail.To.Items.Add(new RecipientItem(r.DisplayName, r.Email)); }
				else if (r.Type == Outlook.RecipientType.Cc) { mail.CC.Items.Add(new RecipientItem(r.DisplayName, r.Email)); }
			}
			// The message's storage closes once the message is collected: each part's save keeps it.
			foreach (object o in m.Attachments)
			{
				Outlook.Storage.Attachment a = o as Outlook.Storage.Attachment;
				Outlook.Storage.Message sub = o as Outlook.Storage.Message;
				if (a != null)
				{
					AttachmentType t = a.IsInline ? AttachmentType.amOle : AttachmentType.amByValue;
					mail.Attachments.Items.Add(new AttachmentItem(t, a.FileName, a.FileName, a.ContentId, path => { File.WriteAllBytes(path, a.Data); GC.KeepAlive(m); }));
				}
				else if (sub != null)
				{
					mail.Attachments.Items.Add(new AttachmentItem(AttachmentType.amEmbeddedMessage, sub.Subject, sub.FileName, null, path => { sub.Save(path); GC.KeepAlive(m); }));
				}
			}
			return mail;
		}

		private static MailItem FromEml(byte[] data)
		{
			MsgReader.Mime.Message m = new MsgReader.Mime.Message(data);
			MessageHeader h = m.Headers;
			if (h.From == null && h.To.Count == 0 && string.IsNullOrEmpty(h.Subject)) { return null; }
			MailItem mail = new MailItem();
			mail.Subject = h.Subject ?? string.Empty;
			if (h.DateSent != DateTimeOffset.MinValue) { mail.Sent = h.DateSent.LocalDateTime; }
			if (m.HtmlBody != null) { mail.Html = m.HtmlBody.GetBodyAsText(); }
			if (m.TextBody != null) { mail.Text = m.TextBody.GetBodyAsText(); }
			MailProperties p = mail.Properties;
			if (h.From != null)
			{
				mail.From = RecipientItem.Format(h.From.DisplayName, h.From.Address);
				p.Set(PropTags.PR_SENDER_NAME_W, h.From.DisplayName);
				p.Set(PropTags.PR_SENDER_EMAIL_ADDRESS_W, h.From.Address);
				p.Set(PropTags.PR_SENDER_ADDRTYPE_W, "SMTP");
			}
			p.Set(PropTags.PR_TRANSPORT_MESSAGE_HEADERS, HeaderBlock(data));
			foreach (RfcMailAddress r in h.To) { mail.To.Items.Add(new RecipientItem(r.DisplayName, r.Address)); }
			foreach (RfcMailAddress r in h.Cc) { mail.CC.Items.Add(new RecipientItem(r.DisplayName, r.Address)); }
			if (m.Attachments != null)
			{
				foreach (MsgReader.Mime.MessagePart a in m.Attachments)
				{
					AttachmentType t = a.ContentType != null && string.Equals(a.ContentType.MediaType, "message/rfc822", StringComparison.OrdinalIgnoreCase) ? AttachmentType.amEmbeddedMessage
						: (a.IsInline && !string.IsNullOrEmpty(a.ContentId) ? AttachmentType.amOle : AttachmentType.amByValue);
					mail.Attachments.Items.Add(new AttachmentItem(t, a.FileName, a.FileName, a.ContentId, path => a.Save(new FileInfo(path))));
				}
			}
			return mail;
		}

		// The header lines of a MIME file: everything before the first empty line.
		private static string HeaderBlock(byte[] data)
		{
			string text = Encoding.UTF8.GetString(data);
			int end = text.IndexOf("\r\n\r\n", StringComparison.Ordinal);
			if (end < 0) { end = text.IndexOf("\n\n", StringComparison.Ordinal); }
			return end < 0 ? text : text.Substring(0, end);
		}
	}
}
