// Stand-in for the COM message library MVCOM: the message object and its parts (MailItem, Recipients,
// Attachments, mail properties, the enums). Filled by BrokerClass from what MsgReader read.
using System;
using System.Collections;
using System.Collections.Generic;

namespace MVCOM
{
	// Plain text is 0.
	public enum BodyType
	{
		btText = 0,
		btHTML = 1,
		btRTF = 2
	}

	// amByValue is an ordinary attached file, amByReference a link to a file kept elsewhere, amOle an
	// inline part (picture referenced by content id), amEmbeddedMessage (also olEmbeddeditem) an
	// attached message.
	public enum AttachmentType
	{
		amByValue = 1,
		amByReference = 2,
		amOle = 4,
		amEmbeddedMessage = 5,
		olEmbeddeditem = amEmbeddedMessage
	}

	// MAPI property tags (Unicode strings) the viewer asks for.
	public enum PropTags
	{
		PR_SENT_REPRESENTING_NAME_W = 0x0042001F,
		PR_SENT_REPRESENTING_ADDRTYPE_W = 0x0064001F,
		PR_SENT_REPRESENTING_EMAIL_ADDRESS_W = 0x0065001F,
		PR_TRANSPORT_MESSAGE_HEADERS = 0x007D001F,
		PR_SENDER_NAME_W = 0x0C1A001F,
		PR_SENDER_ADDRTYPE_W = 0x0C1E001F,
		PR_SENDER_EMAIL_ADDRESS_W = 0x0C1F001F
	}

	public interface IMailProperty
	{
		string Value { get; }
	}

	public interface IMailProperties
	{
		// null when the message has no such property.
		IMailProperty ItemByTag(PropTags tag);
	}

	internal class MailProperty : IMailProperty
	{
		internal MailProperty(string value) { Value = value; }
		public string Value { get; private set; }
	}

	public class MailProperties : IMailProperties
	{
		private readonly Dictionary<PropTags, string> _values = new Dictionary<PropTags, string>();

		internal void Set(PropTags tag, string value)
		{
			if (!string.IsNullOrEmpty(value)) { _values[tag] = value; }
		}

		public IMailProperty ItemByTag(PropTags tag)
		{
			string v;
			return _values.TryGetValue(tag, out v) ? new MailProperty(v) : null;
		}
	}

	public class RecipientItem
	{
		private readonly string _name;
		private readonly string _address;

		internal RecipientItem(string name, string address)
		{
			_name = name ?? string.Empty;
			_address = address ?? string.Empty;
		}

		internal static string Format(string name, string address)
		{
			if (string.IsNullOrEmpty(address)) { return name ?? string.Empty; }
			if (string.IsNullOrEmpty(name) || name == address) { return address; }
			return name + " <" + address + ">";
		}

		public override string ToString()
		{
			return Format(_name, _address);
		}
	}

	public class Recipients : IEnumerable
	{
		internal readonly List<RecipientItem> Items = new List<RecipientItem>();

		public IEnumerator GetEnumerator()
		{
			return Items.GetEnumerator();
		}
	}

	public class AttachmentItem
	{
		private readonly Action<string> _save;

		internal AttachmentItem(AttachmentType type, string name, string fileName, string cid, Action<string> save)
		{
			Type = (int)type;
			Name = name ?? string.Empty;
			FileName = fileName ?? string.Empty;
			CID = cid ?? string.Empty;
			_save = save;
		}

		public int Type { get; private set; }
		public string Name { get; private set; }
		public string FileName { get; private set; }
		public string CID { get; private set; }

		public void Save(string path)
		{
			_save(path);
		}
	}

	public class Attachments : IEnumerable
	{
		internal readonly List<AttachmentItem> Items = new List<AttachmentItem>();

		public int Count
		{
			get { return Items.Count; }
		}

		public AttachmentItem this[int index]
		{
			get { return Items[index]; }
		}

		public IEnumerator GetEnumerator()
		{
			return Items.GetEnumerator();
		}
	}

	public class MailItem
	{
		internal string Html;
		internal string Rtf;
		internal string Text;
		internal DateTime? Sent;

		internal MailItem()
		{
			Subject = string.Empty;
			From = string.Empty;
			To = new Recipients();
			CC = new Recipients();
			Attachments = new Attachments();
			Properties = new MailProperties();
		}

		public string Subject { get; internal set; }
		public string From { get; internal set; }
		public Recipients To { get; private set; }
		public Recipients CC { get; private set; }
		public Attachments Attachments { get; private set; }

		// The send time in local time, written with the library's DateFormat and TimeFormat.
		public string SubmitTime
		{
			get { return Sent.HasValue ? LibraryClass.FormatTime(Sent.Value) : string.Empty; }
		}

		public bool HasAttachments
		{
			get { return Attachments.Count > 0; }
		}

		// The sender properties and the transport headers; both names give the same set.
		public MailProperties Properties { get; private set; }

		public MailProperties HeaderProperties
		{
			get { return Properties; }
		}

		// HTML when the message has it, else RTF, else plain text.
		public int GetProperBodyType()
		{
			if (!string.IsNullOrEmpty(Html)) { return (int)BodyType.btHTML; }
			if (!string.IsNullOrEmpty(Rtf)) { return (int)BodyType.btRTF; }
			return (int)BodyType.btText;
		}

		public string GetBody(int type)
		{
			return GetBody((BodyType)type);
		}

		// Plain text falls back to the text of the HTML or RTF body.
		public string GetBody(BodyType type)
		{
			switch (type)
			{
				case BodyType.btHTML: return CidByPosition(Html ?? string.Empty);
				case BodyType.btRTF: return Rtf ?? string.Empty;
			}
			if (!string.IsNullOrEmpty(Text)) { return Text; }
			if (!string.IsNullOrEmpty(Html)) { return BodyText.FromHtml(Html); }
			return BodyText.FromRtf(Rtf);
		}

		// The HTML body names an inline part by its position too: "cid:<id>" reads "cid://<position>-<id>".
		private string CidByPosition(string html)
		{
			for (int i = 0; i < Attachments.Count; i++)
			{
				string cid = Attachments[i].CID;
				if (!string.IsNullOrEmpty(cid)) { html = html.Replace("cid:" + cid, "cid://" + i + "-" + cid); }
			}
			return html;
		}
	}
}
