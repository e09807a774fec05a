namespace Zaltenor.SmartFormats.Mergers
{
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Joins the header page of a mail and its body page into one HTML page: the body's content
    /// and style sheets go at the end of the header page's body and head.
    /// </summary>
    internal class MergerFormatMail : MergerHtml
    {
        public override IConvData Merge(IConvData doc1, IConvData doc2)
        {
            string page = ReadToString(doc1);
            string body = ReadToString(doc2);

            Match inner = Regex.Match(body, @"<body[^>]*>([\s\S]*?)(</body>|$)", RegexOptions.IgnoreCase);
            string content = inner.Success ? inner.Groups[1].Value : body;

            StringBuilder styles = new StringBuilder();
            foreach (Match m in Regex.Matches(inner.Success ? body.Substring(0, inner.Index) : "", @"<style[\s\S]*?</style>", RegexOptions.IgnoreCase))
            {
                styles.Append(m.Value);
            }

            page = Insert(page, "</head>", styles.ToString());
            page = Insert(page, "</body>", content);
            return ConvData.CreateFromString(page);
        }

        /// <summary>
        /// Puts text before the last closing tag, or at the end of the page without one.
        /// </summary>
        private static string Insert(string page, string tag, string text)
        {
            int i = page.LastIndexOf(tag, System.StringComparison.OrdinalIgnoreCase);
            return i < 0 ? page + text : page.Insert(i, text);
        }
    }
}
