// Stand-in for the EvoPdf HTML to PDF converter (namespace EvoPdf.HtmlToPdf): the HTML file's text
// is laid out on pages of the chosen size, orientation and margins through the Winnovative
// stand-in, over PdfSharpCore.
namespace EvoPdf.HtmlToPdf
{
    using Winnovative.PdfCreator;

    /// <summary>Holds the converted document type, named PdfDocument.Document by the callers.</summary>
    public static class PdfDocument
    {
        /// <summary>The converted PDF document.</summary>
        public class Document : Winnovative.PdfCreator.Document
        {
        }
    }

    public enum PdfPageOrientation
    {
        Portrait,
        Landscape
    }

    public enum PdfStandardSubset
    {
        Full,
        Pdf_A
    }

    public enum PdfCompressionLevel
    {
        NoCompression,
        Normal,
        Best
    }

    public enum NetworkProxyType
    {
        None,
        Http
    }

    /// <summary>Page size in points (portrait), as static fields.</summary>
    public class PdfPageSize
    {
        public static readonly PdfPageSize A0 = new PdfPageSize(PageSize.A0);
        public static readonly PdfPageSize A1 = new PdfPageSize(PageSize.A1);
        public static readonly PdfPageSize A2 = new PdfPageSize(PageSize.A2);
        public static readonly PdfPageSize A3 = new PdfPageSize(PageSize.A3);
        public static readonly PdfPageSize A4 = new PdfPageSize(PageSize.A4);
        public static readonly PdfPageSize A5 = new PdfPageSize(PageSize.A5);
        public static readonly PdfPageSize A6 = new PdfPageSize(PageSize.A6);
        public static readonly PdfPageSize B4 = new PdfPageSize(PageSize.B4);
        public static readonly PdfPageSize B5 = new PdfPageSize(PageSize.B5);
        public static readonly PdfPageSize Letter = new PdfPageSize(PageSize.Letter);
        public static readonly PdfPageSize Legal = new PdfPageSize(PageSize.Legal);
        public static readonly PdfPageSize Executive = new PdfPageSize(PageSize.Executive);
        public static readonly PdfPageSize Tabloid = new PdfPageSize(PageSize.Tabloid);

        private PdfPageSize(PageSize size)
        {
            this.Size = size;
        }

        internal PageSize Size { get; private set; }

        public float Width
        {
            get { return this.Size.Width; }
        }

        public float Height
        {
            get { return this.Size.Height; }
        }
    }

    public class PdfDocumentOptions
    {
        public PdfDocumentOptions()
        {
            this.PdfPageSize = PdfPageSize.A4;
            this.PdfCompressionLevel = PdfCompressionLevel.Normal;
        }

        public PdfPageSize PdfPageSize { get; set; }

        public PdfPageOrientation PdfPageOrientation { get; set; }

        public PdfCompressionLevel PdfCompressionLevel { get; set; }

        public float LeftMargin { get; set; }

        public float RightMargin { get; set; }

        public float TopMargin { get; set; }

        public float BottomMargin { get; set; }

        public bool EmbedFonts { get; set; }

        public bool FitWidth { get; set; }

        public bool LiveUrlsEnabled { get; set; }
    }

    /// <summary>Proxy settings; kept only, as the stand-in reads local files.</summary>
    public class ProxyOptions
    {
        public NetworkProxyType Type { get; set; }

        public string HostName { get; set; }

        public int PortNumber { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }
    }

    public class PdfConverter
    {
        public PdfConverter()
        {
            this.PdfDocumentOptions = new PdfDocumentOptions();
            this.ProxyOptions = new ProxyOptions();
        }

        public string LicenseKey { get; set; }

        public string EvoInternalFileName { get; set; }

        public PdfDocumentOptions PdfDocumentOptions { get; private set; }

        public ProxyOptions ProxyOptions { get; private set; }

        public bool JavaScriptEnabled { get; set; }

        public int NavigationTimeout { get; set; }

        public bool AvoidImageBreak { get; set; }

        public int HtmlViewerWidth { get; set; }

        public PdfStandardSubset PdfStandardSubset { get; set; }

        /// <summary>Reads the HTML of a local path or file:// URL and lays out its text on new pages.</summary>
        public PdfDocument.Document GetPdfDocumentObjectFromUrl(string url)
        {
            // JavaScriptEnabled, NavigationTimeout, AvoidImageBreak, HtmlViewerWidth, LicenseKey
            // and the proxy settings are never read in this stub, while EvoPdf uses them when it
            // loads and converts the page.
            PdfDocumentOptions o = this.PdfDocumentOptions;
            PdfDocument.Document doc = new PdfDocument.Document();
            doc.CompressionLevel = (CompressionLevel)o.PdfCompressionLevel;
            doc.PdfStandardSubset = this.PdfStandardSubset == PdfStandardSubset.Pdf_A ? Winnovative.PdfCreator.PdfStandardSubset.Pdf_A : Winnovative.PdfCreator.PdfStandardSubset.Full;
            doc.Margins = new Margins(o.LeftMargin, o.RightMargin, o.TopMargin, o.BottomMargin);
            doc.PageSize = o.PdfPageSize.Size;
            doc.PageOrientation = o.PdfPageOrientation == PdfPageOrientation.Landscape ? PageOrientation.Landscape : PageOrientation.Portrait;
            // The element keeps its defaults, because the options' FitWidth, EmbedFonts and
            // LiveUrlsEnabled are never copied to it. Unlike in EvoPdf, they change nothing here.
            doc.Pages.AddNewPage().AddElement(new HtmlToPdfElement(0, 0, url));
            return doc;
        }
    }
}
