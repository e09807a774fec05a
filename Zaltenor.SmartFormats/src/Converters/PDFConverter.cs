namespace Zaltenor.SmartFormats.Converters
{
    using System;

    using Zaltenor.Toys;

    using Winnovative.PdfCreator;

    /// <summary>
    /// Base of the converters that draw their input onto a new PDF document.
    /// </summary>
    internal abstract class PDFConverter : BaseConverter
    {
        /// <summary>
        /// Makes the document from the properties, gives it a first page if it has none, and lets
        /// the subclass draw on its last page.
        /// </summary>
        public override IConvData Convert(IConvData data)
        {
            Document document = Factory.CreateNewDocumentPDF(this.Properties);
            if (document.Pages.Count == 0)
            {
                document.Pages.AddNewPage();
            }

            AddContent(data, ref document);
            return PdfHelper.CreateDataFromDocument(document);
        }

        protected abstract void AddContent(IConvData data, ref Document document);

        /// <summary>
        /// Page size (a PageSize field name, A4 when unknown) and orientation of the pages added
        /// from now on, PDF/A, and the non-empty document information.
        /// </summary>
        internal static void HandleProperties(PropertyStorage properties, ref Document document)
        {
            String _pageSizeStr = properties["PageSize"].Value;
            if (!String.IsNullOrEmpty(_pageSizeStr))
            {
                System.Reflection.FieldInfo _field = typeof(PageSize).GetField(_pageSizeStr);
                document.PageSize = _field != null ? (PageSize)_field.GetValue(null) : PageSize.A4;
            }

            String _orientation = properties["Orientation"].Value;
            if (!String.IsNullOrEmpty(_orientation))
            {
                document.PageOrientation = _orientation.ToUpper() == "LANDSCAPE" ? PageOrientation.Landscape : PageOrientation.Portrait;
            }

            // As in Html2Pdf: the boolean property, read last, decides when both are set.
            String _subset = properties["StandardSubset"].Value;
            if (!String.IsNullOrEmpty(_subset))
            {
                document.PdfStandardSubset = _subset.ToLower() == "pdf/a" ? PdfStandardSubset.Pdf_A : PdfStandardSubset.Full;
            }

            _subset = properties["ISO 19005-1 (PDF/A)"].Value;
            if (!String.IsNullOrEmpty(_subset))
            {
                document.PdfStandardSubset = _subset.ToLower() == "true" ? PdfStandardSubset.Pdf_A : PdfStandardSubset.Full;
            }

            if (!String.IsNullOrEmpty(properties["Author"].Value))
            {
                document.DocumentInformation.Author = properties["Author"].Value;
            }

            if (!String.IsNullOrEmpty(properties["Subject"].Value))
            {
                document.DocumentInformation.Subject = properties["Subject"].Value;
            }

            if (!String.IsNullOrEmpty(properties["Title"].Value))
            {
                document.DocumentInformation.Title = properties["Title"].Value;
            }

            if (!String.IsNullOrEmpty(properties["Keywords"].Value))
            {
                document.DocumentInformation.Keywords = properties["Keywords"].Value;
            }
        }
    }
}
