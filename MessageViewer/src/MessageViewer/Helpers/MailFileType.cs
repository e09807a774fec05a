/*
 * Kinds of mail file, numbered explicitly from 0 to 3.
 */
using Zaltenor.Mail;
using MessageViewer.Helpers;

namespace MessageViewer.Helpers
{
	public enum MailFileType
	{
		mfMSG = 0,
		mfEML = 1,
		mfPST = 2,
		mfUnknown = 3,
	}
}
