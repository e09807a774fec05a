namespace Zaltenor.SmartFormats.Converters
{
    using System.IO;

    using Winnovative.PdfCreator;

    internal static class PdfHelper
    {
        /// <summary>
        /// Saves the document into data held in memory and closes it.
        /// </summary>
        internal static IConvData CreateDataFromDocument(Document document)
        {
            MemoryStream stream = new MemoryStream();
            document.Save(stream);
            document.Close();
            return ConvData.CreateFromStream(stream);
        }
    }
}
