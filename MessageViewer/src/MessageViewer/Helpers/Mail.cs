using System;
using System.Globalization;
using System.IO;
using MVCOM;

namespace MessageViewer.Helpers
{
	public static class Mail
	{
		/// <summary>
		/// The kind of message file, told by its extension.
		/// </summary>
		public static MailFileType GetFileType(string file)
		{
			switch (Path.GetExtension(file ?? string.Empty).ToLowerInvariant())
			{
				case ".msg": return MailFileType.mfMSG;
				case ".eml": return MailFileType.mfEML;
				case ".pst": return MailFileType.mfPST;
				default: return MailFileType.mfUnknown;
			}
		}

		public static bool IsMessageFile(string file)
		{
			MailFileType t = GetFileType(file);
			return t == MailFileType.mfMSG || t == MailFileType.mfEML;
		}

		/// <summary>
		/// The name shown for the attachment: its display name, else its file name.
		/// </summary>
		public static string GetAttachmentName(MailItem mail, int index)
		{
			AttachmentItem att = mail.Attachments[index];
			string name = string.IsNullOrEmpty(att.Name) ? att.FileName : att.Name;
			return string.IsNullOrEmpty(name) ? "Attachment " + (index + 1) : name;
		}

		/// <summary>
		/// The file name the attachment is saved under: an attached message is saved as .eml under
		/// its display name; characters a file name can't hold become '_'.
		/// </summary>
		public static string GetAttachmentFileName(MailItem mail, int index)
		{
			AttachmentItem att = mail.Attachments[index];
			string name;
			if ((AttachmentType)att.Type == AttachmentType.amEmbeddedMessage)
			{
				name = GetAttachmentName(mail, index) + ".eml";
			}
			else
			{
				name = string.IsNullOrEmpty(att.FileName) ? GetAttachmentName(mail, index) : att.FileName;
			}
			foreach (char c in Path.GetInvalidFileNameChars())
			{
				name = name.Replace(c, '_');
			}
			return name.Replace('\\', '_').Replace('/', '_');
		}

		/// <summary>
		/// Saves the attachment into the folder under its file name; an existing file there is
		/// kept and the new one gets a numbered name. Returns the path written.
		/// </summary>
		public static string SaveAttachment(MailItem mail, int index, string folder)
		{
			return SaveAttachmentWithPath(mail, index, Path.Combine(folder, GetAttachmentFileName(mail, index)), true);
		}

		/// <summary>
		/// Saves the attachment to the path. With makeUnique an existing file is kept and the name
		/// gets " (n)" before its extension; otherwise the file is overwritten.
		/// </summary>
		public static string SaveAttachmentWithPath(MailItem mail, int index, string path, bool makeUnique)
		{
			if (makeUnique)
			{
				string dir = Path.GetDirectoryName(path);
				string stem = Path.GetFileNameWithoutExtension(path);
				string ext = Path.GetExtension(path);
				for (int n = 1; File.Exists(path); n++)
				{
					path = Path.Combine(dir, stem + " (" + n + ")" + ext);
				}
			}
			mail.Attachments[index].Save(path);
			return path;
		}

		/// <summary>
		/// The message time as the culture's long date and short time; text that is no date is
		/// given back unchanged.
		/// </summary>
		public static string LocalDateTime(string time)
		{
			DateTime dt;
			if (string.IsNullOrEmpty(time) || !DateTime.TryParse(time, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out dt))
			{
				return time ?? string.Empty;
			}
			if (dt.Kind == DateTimeKind.Utc)
			{
				dt = dt.ToLocalTime();
			}
			return dt.ToString("f", CultureInfo.CurrentCulture);
		}
	}
}
