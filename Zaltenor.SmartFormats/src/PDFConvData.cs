namespace Zaltenor.SmartFormats
{
    using System.IO;

    using Winnovative.PdfCreator;

    /// <summary>
    /// Data holding an open PDF document; its stream is the document saved when first asked for.
    /// </summary>
    public class PDFConvData : ConvData
    {
        public Document Document { get; private set; }

        public static PDFConvData CreateFromDoc(Document document)
        {
            return new PDFConvData { Document = document, Status = ConvDataState.Stream };
        }

        /// <summary>
        /// The EvoPdf document is saved and opened again as a Winnovative document, so mergers
        /// can append to it.
        /// </summary>
        public static PDFConvData CreateFromDoc(EvoPdf.HtmlToPdf.PdfDocument.Document document)
        {
            MemoryStream stream = new MemoryStream();
            document.Save(stream);
            document.Close();
            stream.Position = 0;
            return CreateFromDoc(new Document(stream));
        }

        public override Stream Stream
        {
            get
            {
                if (_stream == null)
                {
                    _stream = new MemoryStream();
                    Document.Save(_stream);
                    _stream.Position = 0;
                }

                return _stream;
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            Document.Close();
        }
    }
}
