/*
 * Joins two PDF documents by appending the second document to the first. Each input is either a
 * PDFConvData wrapping a loaded document, stream data or a file name, and Merge turns both into
 * library documents before the append. The result wraps the first document, which is modified in
 * place.
 */
namespace Zaltenor.SmartFormats.Mergers
{
    using System.Diagnostics.CodeAnalysis;
    using System.IO;

    using Winnovative.PdfCreator;

    /// <summary>
    /// Класс, выполняющий склейку документов формата PDF.
    /// </summary>
    internal class MergerPdf : MergerBase
    {
        public override IConvData Merge(IConvData doc1, IConvData doc2)
        {
            // When both inputs already hold loaded documents, no loading is needed; the first
            // document is changed and returned wrapped.
            if (doc1.GetType() == typeof(PDFConvData) && doc2.GetType() == typeof(PDFConvData))
            {
                PDFConvData first = (PDFConvData)doc1;
                PDFConvData second = (PDFConvData)doc2;
                first.Document.AppendDocument(second.Document);
                return PDFConvData.CreateFromDoc(first.Document);
            }

            Document main = null;

            if (doc1.GetType() == typeof(PDFConvData))
            {
                main = ((PDFConvData)doc1).Document;
            }
            else if ((doc1.Status & ConvDataState.Stream) != 0)
            {
                // Streams are rewound so that loading starts at the first byte, however far an
                // earlier reader got.
                doc1.Stream.Position = 0;
                main = Factory.CreateNewDocumentPDF(doc1.Stream);
            }
            else
            {
                main = Factory.CreateNewDocumentPDF(doc1.FileName);
            }

            Document doc = null;

            if (doc2.GetType() == typeof(PDFConvData))
            {
                doc = ((PDFConvData)doc2).Document;
            }
            else if ((doc2.Status & ConvDataState.Stream) != 0)
            {
                doc2.Stream.Position = 0;
                doc = Factory.CreateNewDocumentPDF(doc2.Stream);
            }
            else
            {
                doc = Factory.CreateNewDocumentPDF(doc2.FileName);
            }

            main.AppendDocument(doc);

            return PDFConvData.CreateFromDoc(main);
        }

        /// <summary>
        /// Создает объект потока, используя данные одного из конвертируемых документов
        /// </summary>
        /// <param name="data">Конвертируемые данные</param>
        /// <returns>Поток</returns>
        private Stream CreateStreamFromData(IConvData data)
        {
            Stream stream = null;

            // A stream is rewound and returned as is; otherwise the file is opened, or created if
            // missing, and the caller owns the new stream.
            if ((data.Status & ConvDataState.Stream) != 0)
            {
                data.Stream.Position = 0;
                stream = data.Stream;
            }
            else
            {
                stream = new FileStream(data.FileName, FileMode.OpenOrCreate);
            }

            return stream;
        }
    }
}
