namespace Zaltenor.SmartFormats.Mergers
{
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;

    using mshtml;

    /// <summary>
    /// Base of the HTML mergers, with the HTML reading the converters share.
    /// </summary>
    internal abstract class MergerHtml : MergerBase
    {
        /// <summary>
        /// The data's markup as an MSHTML document.
        /// </summary>
        public static object Load(IConvData data)
        {
            HTMLDocumentClass doc = new HTMLDocumentClass();
            doc.write(ReadToString(data));
            return doc;
        }

        /// <summary>
        /// Reads an HTML file in the encoding of its byte order mark, else of its meta charset.
        /// </summary>
        public static string LoadToString(string path)
        {
            byte[] bytes = File.ReadAllBytes(path);
            Encoding encoding = DetectHtmlStringEncoding(Encoding.ASCII.GetString(bytes));
            using (StreamReader reader = new StreamReader(new MemoryStream(bytes), encoding, true))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Drops the VML pictures of Office HTML ("if gte vml" blocks and v: elements), leaving
        /// their plain image fallbacks.
        /// </summary>
        public static string HtmlStripVml(string html)
        {
            html = Regex.Replace(html, @"<!--\[if gte vml 1\]>.*?<!\[endif\]-->", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            return Regex.Replace(html, @"</?v:[^>]*>", "", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// The encoding named by the markup's charset, UTF-8 when none or unknown.
        /// </summary>
        public static Encoding DetectHtmlStringEncoding(string html)
        {
            Match m = Regex.Match(html, @"<meta[^>]*charset\s*=\s*[""']?([\w-]+)", RegexOptions.IgnoreCase);
            try
            {
                return m.Success ? Encoding.GetEncoding(m.Groups[1].Value) : Encoding.UTF8;
            }
            catch (System.ArgumentException)
            {
                return Encoding.UTF8;
            }
        }

        /// <summary>
        /// The markup of a file or of a stream (by its byte order mark, else UTF-8).
        /// </summary>
        protected static string ReadToString(IConvData data)
        {
            if ((data.Status & ConvDataState.File) != 0)
            {
                return LoadToString(data.FileName);
            }

            data.Stream.Position = 0;
            StreamReader reader = new StreamReader(data.Stream, true);
            return reader.ReadToEnd();
        }
    }
}
