using System;
using System.Text;
using System.IO;
using Zaltenor.SmartFormats.Constants.Converters;
using Zaltenor.Toys;
using Winnovative.PdfCreator;
using Zaltenor.SmartFormats.Mergers;

namespace Zaltenor.SmartFormats.Converters
{
    /// <summary>
    /// Older Winnovative-based HTML converter, used when the EVO rendering throws.
    /// </summary>
    internal class LegacyHtml2Pdf : BaseConverter
    {

        /// <summary>
        /// Strips VML and rewrites the HTML to a temporary file next to the source; a failure to read
        /// the source or to write the file is passed on.
        /// </summary>
        private string htmlFileFromFile( string filePath )
        {
            string htmlString;
            string tmpFilePath = null;
            htmlString = MergerHtml.LoadToString(filePath);

            htmlString = MergerHtml.HtmlStripVml(htmlString);
            System.Text.Encoding encoding = MergerHtml.DetectHtmlStringEncoding(htmlString);
            // UTF-16 is rewritten as UTF-8 for the rendering engine.
            if (encoding == System.Text.Encoding.Unicode)
            {
                encoding = System.Text.Encoding.UTF8;
            }

            tmpFilePath = GetTmpFileName("html");

            // Try to keep directory path
            String _dir= System.IO.Path.GetDirectoryName(filePath);
            if (!String.IsNullOrEmpty(_dir))
            {
                tmpFilePath = Path.Combine(_dir, Path.GetFileName(tmpFilePath));
            }

            using (StreamWriter writer = new System.IO.StreamWriter(tmpFilePath, false, encoding))
            {
                writer.Write(htmlString);
                writer.Flush();
            }
            return tmpFilePath;
        }

        /// <summary>
        /// Writes the stream to a UTF-16 temp file, then passes it through htmlFileFromFile, which
        /// re-encodes it and returns a second temp file; the first one is deleted.
        /// </summary>
        private string htmlFileFromStream(Stream htmlStream)
        {
            string htmlString;
            using (System.IO.StreamReader reader = new System.IO.StreamReader(htmlStream))
            {
                htmlString = reader.ReadToEnd();
            }

            // I always pass UTF8/16, that seems the best option we can have (...)
            {
                // Ensure encoding
                string tmpFilePath = GetTmpFileName("html");

                using (StreamWriter writer = new System.IO.StreamWriter(tmpFilePath, false, Encoding.Unicode))
                {
                    writer.Write(htmlString);
                    writer.Flush();
                }

                // Pass on file thread; the UTF-16 copy is not needed once it is re-encoded
                string htmlFilePath = htmlFileFromFile(tmpFilePath);
                File.Delete(tmpFilePath);
                return htmlFilePath;
            }
        }

        /// <summary>
        /// Builds a single-page PDF, on Letter portrait unless the factory document already has
        /// pages.
        /// </summary>
        public override IConvData Convert(IConvData data)
		{
            // ************ USING -> Winnovative.PdfCreator *********************
            Document doc = Factory.CreateNewDocumentPDF(this.Properties);
            PDFConverter.HandleProperties(this.Properties, ref doc);

            doc.Security.CanPrint = true;
            // Set a standard user password
            doc.Security.UserPassword = "";
            doc.ViewerPreferences.HideToolbar = false;

            // Add a page to document
            PdfPage page;
            // 14.400001 points is about 0.2 inch; the element's x offset margins * 4 gives about
            // 57.6 points, matching the wider left margin of Html2Pdf.
            float margins = 14.400001f;

            if (doc.Pages.Count == 0)
            {
                // Left margin is 0 because the element itself is offset by margins * 4.
                Margins _marg = new Margins(0, margins, margins, margins);
                doc.Margins = _marg;

                page = doc.Pages.AddNewPage(PageSize.Letter, _marg, PageOrientation.Portrait);
            }
            else
            {
                page = doc.Pages[0];
            }


            HtmlToPdfElement element = null;
            IConvData holdFile = null;

            if ((data.Status & ConvDataState.File) != 0)
            {
                // HTML element from file filtering
                string htmlFilePath = htmlFileFromFile(data.FileName);
                // Holds the filtered temp file only until the element is added; it is disposed
                // before the document is serialized.
                holdFile = ConvData.HoldFile(htmlFilePath);
                element = new HtmlToPdfElement(margins * 4, 0, new Uri(htmlFilePath).ToString());
            }
            else
            {
                // HTML element from stream filtering; its temp file is held as the file's is
                string htmlFilePath = htmlFileFromStream(data.Stream);
                holdFile = ConvData.HoldFile(htmlFilePath);
                element = new HtmlToPdfElement(margins * 4, 0, new Uri(htmlFilePath).ToString());
            }

            if (element == null)
            {
                return null;
            }

            element.FitWidth = true;
            element.EmbedFonts = true;
            element.LiveUrlsEnabled = true;

            if (Html2PdfConf.HtmlViewerWidth > 0)
            {
                element.HtmlViewerWidth = Html2PdfConf.HtmlViewerWidth;
            }

            // Add the element to pdf page
            page.AddElement(element);

            if (holdFile != null)
            {
                holdFile.Dispose();
            }

            doc.CompressionLevel = CompressionLevel.Normal;
            return PdfHelper.CreateDataFromDocument(doc);
        }
    }
}
