/*
 * Holds the viewer's fixed English texts as static fields that the forms and dialogs read:
 * message-box captions, error messages, status-bar texts, tool-tip pairs and menu captions.
 */
namespace MessageViewer
{
	/// <summary>
	/// The viewer's own texts: menu captions, tool tips, status texts and messages.
	/// </summary>
	public static class Localizer
	{
		/// <summary>
		/// These are static readonly rather than const, so other assemblies that use them read the
		/// value at run time instead of copying it in at compile time. The two captions title
		/// message boxes for errors and for plain information.
		/// </summary>
		public static readonly string DefaultErrorCaption = "Error";
		public static readonly string FormCaptionInfo = "Information";

		public static readonly string ErrMVCOMWrongVersion = "The installed message library is older than this viewer needs.";
		public static readonly string ErrNotSupFormat = "Personal folder files (.pst) are not supported.";
		public static readonly string ErrCantReadMessage = "Can't read the message.";
		public static readonly string ErrCantOpenAttachment = "Can't open the attachment";
		public static readonly string ErrCantOpenFile = "Can't open the file";

		/// <summary>
		/// Status-bar texts: TextAppReady for the idle state and TextAppPrinting while printing
		/// runs.
		/// </summary>
		public static readonly string TextAppReady = "Ready";
		public static readonly string TextAppPrinting = "Printing...";
		public static readonly string TextRegSuccess = "The registration is complete.";
		public static readonly string TextMailNoSubject = "No subject";

		/// <summary>
		/// Each TipT field pairs with the TipC field of the same suffix. The TipT value is a short
		/// command name, and the TipC value is the sentence describing that command.
		/// </summary>
		public static readonly string TipTOpenFile = "Open";
		public static readonly string TipCOpenFile = "Open a message file (.msg, .eml).";
		public static readonly string TipTPrintMail = "Print";
		public static readonly string TipCPrintMail = "Print the message.";
		public static readonly string TipTNavigate = "Go";
		public static readonly string TipCNavigate = "Open the message file named in the navigation box.";

		/// <summary>
		/// In WinForms captions an ampersand marks the next letter as the Alt access key, so
		/// "E&amp;xit" underlines x. Within each menu here no two items share a key letter, for
		/// example O, C, P, a and x under File.
		/// </summary>
		public static readonly string Form_MainForm_Menu_File = "&File";
		public static readonly string Form_MainForm_Menu_File_Open = "&Open...";
		public static readonly string Form_MainForm_Menu_File_Close = "&Close";
		public static readonly string Form_MainForm_Menu_File_Print = "&Print...";
		public static readonly string Form_MainForm_Menu_File_CheckFileAssociation = "Check file &associations";
		public static readonly string Form_MainForm_Menu_File_Exit = "E&xit";
		public static readonly string Form_MainForm_Menu_View = "&View";
		public static readonly string Form_MainForm_Menu_View_Plain = "&Plain text";
		public static readonly string Form_MainForm_Menu_Transport_Header = "&Transport headers";
		public static readonly string Form_MainForm_Menu_Help = "&Help";
		public static readonly string Form_MainForm_Menu_Help_About = "&About";
		public static readonly string Form_MainForm_Menu_Help_BuyNow = "&Buy now";
		public static readonly string Form_MainForm_Menu_Help_Registration = "&Registration...";
		public static readonly string Form_MainForm_Menu_Help_StartLogging = "Start &logging";
		public static readonly string Form_MainForm_Menu_Help_OpenLogFile = "Open log &file";
		public static readonly string Form_MainForm_Menu_Help_CheckUpdateNow = "Check for &updates now";
		public static readonly string Form_MainForm_Menu_Help_ConfigureUpdate = "&Configure updates...";
		public static readonly string Form_MainForm_Printing = "Printing";

		public static readonly string Form_FileAssoc_Already = "Message files (.msg, .eml) already open in this viewer.";
	}
}
