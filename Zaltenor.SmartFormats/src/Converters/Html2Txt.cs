/*
 * Extracts the visible text of HTML through the MSHTML document object. The static Convert writes
 * an HTML string into a new document and returns the outer text of its root element.
 * ExtractTextFromObject reads the body text of an existing document and gives an empty string on
 * any error. The instance Convert does the same for converter data and writes the text out as
 * UTF-8.
 */
using mshtml;

namespace Zaltenor.SmartFormats.Converters
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    using SHDocVw;

    using mshtml;

    using Zaltenor.SmartFormats.Mergers;

    /// <summary>
    /// Converter HTML в текст.
    /// </summary>
    public class Html2Txt : BaseConverter
    {
        public static string Convert(string html)
        {
            var doc = new HTMLDocumentClass();
            
            doc.write(html);
            
            return doc.documentElement.outerText;
        }

        public static string ExtractTextFromObject(object doc)
        {
            try
            {
                var dc = (IHTMLDocument2)doc;
                return dc.body.outerText;
            }
            catch
            {
                return string.Empty;
            }
        }

        #region Overrides of BaseConverter

        /// <summary>
        /// Конвертирует данные в плоский текстовый формат
        /// </summary>
        /// <param name="data">Данные для конвертирования</param>
        /// <returns>Результат конвертирования</returns>
        public override IConvData Convert(IConvData data)
        {
            IConvData ret = null;

            HTMLDocumentClass doc;

            try
            {
                // A stream is read whole, with its encoding detected from a byte order mark;
                // otherwise loading is left to MergerHtml.Load.
                if ((data.Status & ConvDataState.Stream) != 0)
                {
                    using (var reader = new StreamReader(data.Stream, true))
                    {
                        var htmlstring = reader.ReadToEnd();
                        doc = new HTMLDocumentClass();
                        doc.write(htmlstring);
                        reader.Close();
                    }
                }
                else
                {
                    doc = MergerHtml.Load(data) as HTMLDocumentClass;
                }
                {
                    var htmltxt = doc.documentElement.outerText;
                    {
                        var mem = new MemoryStream();
                        {
                            // The writer is flushed but not disposed, so the memory stream stays
                            // open for the returned data.
                            var writer = new StreamWriter(mem, Encoding.UTF8);
                            writer.Write(htmltxt);
                            writer.Flush();
                            ret = ConvData.CreateFromStream(mem);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Any exception above is swallowed, so the result is null whenever reading, parsing or
            // writing fails.
            return ret;
        }

        #endregion
    }
}
