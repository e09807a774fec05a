namespace MessageViewer
{
	/// <summary>
	/// Parts of the path of the last-shown message under the common application data folder: the
	/// product folder name goes between them.
	/// </summary>
	public static class Constants
	{
		public const string LAST_MAIL_DATA_FILE = @"Zaltenor LLC\";
		public const string LAST_MAIL_DATA_EXTN = @"\LastMail.msg";
	}
}
