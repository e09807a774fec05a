namespace Zaltenor.SmartFormats.Constants.Converters
{
	/// <summary>
	/// Format names the agents share.
	/// </summary>
	internal static class Format
	{
		/// <summary>
		/// As an agent's From: any format.
		/// </summary>
		internal const string Any = "*";
		internal const string Highlight = "highlight";
		internal const string FormatMail = "formatmail";
	}
}
