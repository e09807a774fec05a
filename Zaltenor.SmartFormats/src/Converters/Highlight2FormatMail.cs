namespace Zaltenor.SmartFormats.Converters
{
    using System.IO;
    using System.Net;

    /// <summary>
    /// Plain text (a mail body or its transport headers) to an HTML fragment for the mail page:
    /// the text HTML-encoded in a pre block, so its line breaks stay.
    /// </summary>
    internal class Highlight2FormatMail : BaseConverter
    {
        public override IConvData Convert(IConvData data)
        {
            string text;
            using (StreamReader reader = new StreamReader(data.Stream, true))
            {
                text = reader.ReadToEnd();
            }

            return ConvData.CreateFromString("<pre style='white-space: pre-wrap; font-family: monospace'>" + WebUtility.HtmlEncode(text) + "</pre>");
        }
    }
}
