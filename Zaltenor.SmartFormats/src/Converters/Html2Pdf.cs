using System;
using System.Text;
using System.IO;
using Zaltenor.SmartFormats.Constants.Converters;
using Zaltenor.Toys;
using EvoPdf.HtmlToPdf;
using Zaltenor.SmartFormats.Mergers;

namespace Zaltenor.SmartFormats.Converters
{
    internal class Html2Pdf : BaseConverter
    {
        /// <summary>
        /// Applies page size, orientation and PDF/A settings to the converter before rendering.
        /// </summary>
        protected void HandleProperties(PropertyStorage properties, ref PdfConverter pdfConverter)
        {

            // PageSize E' un Field NON una Properties!
            EvoPdf.HtmlToPdf.PdfPageSize _pageSize = EvoPdf.HtmlToPdf.PdfPageSize.A4;
            String _pageSizeStr = properties["PageSize"].Value;
            if (!String.IsNullOrEmpty(_pageSizeStr))
            {
                // Cerco il field corrispondente e ne prendo il valore X, 2P (come generico oggetto)
                try
                {
                    // PdfPageSize exposes sizes as static fields, not enum values, so the name is
                    // looked up by reflection; an unknown name leaves A4.
                    System.Reflection.FieldInfo _field = typeof(EvoPdf.HtmlToPdf.PdfPageSize).GetField(_pageSizeStr);
                    if (_field != null)
                    {
                        _pageSize = (EvoPdf.HtmlToPdf.PdfPageSize)_field.GetValue(null);
                    }
                }
                catch (ArgumentException)
                {
                    // Nessuna reflection per lo stato richiesto
                    // Passo gia' il default di A4
                }
            }
            // Always set, so an empty or unmatched PageSize still yields A4.
            pdfConverter.PdfDocumentOptions.PdfPageSize = _pageSize;

            // PageOrientation
            String _pageOrientationStr = properties["Orientation"].Value;
            if (!String.IsNullOrEmpty(_pageOrientationStr))
            {
                // Any value other than "landscape" in any case gives portrait; an empty value
                // leaves the converter default.
                if (_pageOrientationStr.ToUpper() == "LANDSCAPE")
                {
                    pdfConverter.PdfDocumentOptions.PdfPageOrientation = PdfPageOrientation.Landscape;
                }
                else
                {
                    pdfConverter.PdfDocumentOptions.PdfPageOrientation = PdfPageOrientation.Portrait;
                }
            }

            // Standard
            String _StandardSubset = this.Properties["StandardSubset"].Value; // PDF/A or ""
            // Reads this.Properties rather than the properties argument, unlike the rest of this
            // method.
            if (!String.IsNullOrEmpty(_StandardSubset))
            {
                if (_StandardSubset.ToLower() == "pdf/a") //ISO 19005-1 (PDF/A)
                {
                    pdfConverter.PdfStandardSubset = PdfStandardSubset.Pdf_A;
                }
                else
                {
                    pdfConverter.PdfStandardSubset = PdfStandardSubset.Full;
                }
            }
            // This boolean property is applied after StandardSubset, so when both are set it
            // decides the subset.
            String _docStandard = this.Properties["ISO 19005-1 (PDF/A)"].Value; // PDF/A  boolean 

            if (!String.IsNullOrEmpty(_docStandard))
            {
                if (_docStandard.ToLower() == "true") //ISO 19005-1 (PDF/A)
                {
                    pdfConverter.PdfStandardSubset = PdfStandardSubset.Pdf_A;
                }
                else
                {
                    pdfConverter.PdfStandardSubset = PdfStandardSubset.Full;
                }
            }
        }


        /// <summary>
        /// Copies non-empty metadata into the rendered document; empty values keep whatever the
        /// document already has.
        /// </summary>
        protected void HandleProperties(PropertyStorage properties, ref EvoPdf.HtmlToPdf.PdfDocument.Document document)
        {
            //  Document. DocumentInformation
            String _value = properties["Author"].Value;
            if (!String.IsNullOrEmpty(_value))
            {
                document.DocumentInformation.Author = _value;
            }

            _value = properties["Subject"].Value;
            if (!String.IsNullOrEmpty(_value))
            {
                document.DocumentInformation.Subject = _value;
            }

            _value = properties["Title"].Value;
            if (!String.IsNullOrEmpty(_value))
            {
                document.DocumentInformation.Title = _value;
            }

            String _keyword = properties["Keywords"].Value;
            if (!String.IsNullOrEmpty(_keyword))
            {
                document.DocumentInformation.Keywords = _keyword;
            }
        }

        /// <summary>
        /// Renders HTML with the EVO engine; any exception thrown anywhere in this block falls back
        /// to the legacy converter.
        /// </summary>
        public override IConvData Convert(IConvData data)
        {
            try
            {

                string htmlFilePath = string.Empty;
                // If FILE get file
                if ((data.Status & ConvDataState.File) == 0)
                {
                    // In-memory data is first saved to a temporary .html file, because the engine
                    // loads by file path or URL.
                    htmlFilePath = GetTmpFileName("html");
                    // Get where put files if any
                    string path = Properties.GetPropertyValue("Path");
                    // Path is optional using GetTmpFileName without path when not defined
                    if (!string.IsNullOrEmpty(path))
                    {
                        // Keeps the generated file name but moves it into the configured Path
                        // directory, so relative resources can resolve from there.
                        htmlFilePath = System.IO.Path.Combine(path, System.IO.Path.GetFileName(htmlFilePath));
                    }
                    data.Save(htmlFilePath);
                    // Hold file until Dispose
                    ConvData.HoldFile(htmlFilePath);
                }
                else
                {
                    // If PATH use FileName  
                    htmlFilePath = data.FileName;
                }

                // ************ PDFHTMLTOPDF *****************

                // Create a new PDF converter object
                PdfConverter pdfConverter = new PdfConverter();

                // Set license key received after purchase to use the converter in licensed mode
                // Leave it not set to use the converter in demo mode
                pdfConverter.LicenseKey = "YOUR_EVOPDF_LICENSE_KEY";

                // Get the evointernal property
                try
                {

                // Any failure while reading or applying this property is ignored, so it stays
                // optional.
                String _evoInternal = this.Properties["evointernal"].Value;

                if (!String.IsNullOrEmpty(_evoInternal))
                {
                    pdfConverter.EvoInternalFileName = _evoInternal;
                }
                }
                catch {}; // no exception

                // Always embed fonts in the pdf document
                pdfConverter.PdfDocumentOptions.EmbedFonts = true;

                // Set fit to page
                pdfConverter.PdfDocumentOptions.FitWidth = true;

                // Set live url's enabled
                pdfConverter.PdfDocumentOptions.LiveUrlsEnabled = true;

                // Set HTML to pdf conf
                pdfConverter.JavaScriptEnabled = false;
                // NavigationTimeout is 10; a page that does not load in time throws and ends up in
                // the legacy fallback.
                pdfConverter.PdfDocumentOptions.PdfCompressionLevel = PdfCompressionLevel.Normal;
                pdfConverter.NavigationTimeout = 10;
                // Avoid breaking images when PDF file is generated
                pdfConverter.AvoidImageBreak = true;

                // Proxy
                if (!String.IsNullOrEmpty(Factory.PdfProxyHost) && Factory.PdfProxyPort > 0 && Factory.PdfProxyPort <= 65535)
                {
                    // The proxy is used only when a host is set and the port is within 1..65535.
                    pdfConverter.ProxyOptions.Type = NetworkProxyType.Http;
                    pdfConverter.ProxyOptions.HostName = Factory.PdfProxyHost;
                    pdfConverter.ProxyOptions.PortNumber = Factory.PdfProxyPort;

                    if (!String.IsNullOrEmpty(Factory.PdfProxyUser))
                    {
                        pdfConverter.ProxyOptions.Username = Factory.PdfProxyUser;
                    }
                    if (!String.IsNullOrEmpty(Factory.PdfProxyPassword))
                    {
                        pdfConverter.ProxyOptions.Password = Factory.PdfProxyPassword;
                    }
                }

                // Set margins
                int _marginWidth = 14; // 72DPI 1 inch = 2.54 cm
                // Left margin is four times the others: 14 * 4 = 56 points, about 2 cm at 72
                // points per inch, against about 0.5 cm on the other sides.
                pdfConverter.PdfDocumentOptions.LeftMargin = _marginWidth * 4;
                pdfConverter.PdfDocumentOptions.RightMargin = _marginWidth;
                pdfConverter.PdfDocumentOptions.TopMargin = _marginWidth;
                pdfConverter.PdfDocumentOptions.BottomMargin = _marginWidth;

                // Set standards
                pdfConverter.PdfStandardSubset = PdfStandardSubset.Full;

                // Create a PDF document object from the HTML file from FILE property                 
                if (Html2PdfConf.HtmlViewerWidth > 0)
                {
                    // The HTML viewer width default is taken from PdfPageSize
                    // Set the HTML viewer width to be wider than the default viewer width
                    // Use this property if pop-up menus from the displayed HTML are cut off in the generated PDF
                    // and the HTML content can fit on the PDF page without scaling if the viewer is wider

                    pdfConverter.HtmlViewerWidth = Html2PdfConf.HtmlViewerWidth;
                }

                // Call the HandleProperties fuction to handle all the standadrd properties
                this.HandleProperties(this.Properties, ref pdfConverter);

                // Runs after HandleProperties so that page size, orientation and PDF/A apply to
                // this rendering.
                PdfDocument.Document doc = pdfConverter.GetPdfDocumentObjectFromUrl(htmlFilePath);

                // A metadata failure is swallowed so that the rendered PDF is still returned.
                if (doc != null)
                {
                    try
                    {
                        // Call the HandleProperties fuction to handle all the standadrd properties
                        this.HandleProperties(this.Properties, ref doc);
                    }
                    catch  { /* no exception */  }
                }

                // Create data from doc
                return PDFConvData.CreateFromDoc(doc);
            }
            catch(System.Exception)
            {
                // Fallback shares the same Properties so that it receives the same options.
                LegacyHtml2Pdf _legacy = new LegacyHtml2Pdf();
                _legacy.Properties = this.Properties;
                return _legacy.Convert(data);
            }
        }
    }
}
