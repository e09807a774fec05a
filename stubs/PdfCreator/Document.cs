// Stand-in for the Winnovative PDF Creator library (namespace Winnovative.PdfCreator): the PDF
// document, its pages and settings, handed on to PdfSharpCore.
namespace Winnovative.PdfCreator
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    using PdfSharpCore.Drawing;
    using PdfSharpCore.Pdf;
    using PdfSharpCore.Pdf.Advanced;
    using PdfSharpCore.Pdf.IO;

    public enum PageOrientation
    {
        Portrait,
        Landscape
    }

    public enum CompressionLevel
    {
        NoCompression,
        Normal,
        Best
    }

    public enum PdfStandardSubset
    {
        Full,
        Pdf_A
    }

    /// <summary>Page size in points (portrait), as static fields.</summary>
    public class PageSize
    {
        public static readonly PageSize A0 = new PageSize(2384, 3370);
        public static readonly PageSize A1 = new PageSize(1684, 2384);
        public static readonly PageSize A2 = new PageSize(1191, 1684);
        public static readonly PageSize A3 = new PageSize(842, 1191);
        public static readonly PageSize A4 = new PageSize(595, 842);
        public static readonly PageSize A5 = new PageSize(420, 595);
        public static readonly PageSize A6 = new PageSize(298, 420);
        public static readonly PageSize B4 = new PageSize(709, 1001);
        public static readonly PageSize B5 = new PageSize(499, 709);
        public static readonly PageSize Letter = new PageSize(612, 792);
        public static readonly PageSize Legal = new PageSize(612, 1008);
        public static readonly PageSize Executive = new PageSize(522, 756);
        public static readonly PageSize Tabloid = new PageSize(792, 1224);

        internal PageSize(float width, float height)
        {
            this.Width = width;
            this.Height = height;
        }

        public float Width { get; private set; }

        public float Height { get; private set; }
    }

    public class Margins
    {
        public Margins()
        {
        }

        public Margins(float left, float right, float top, float bottom)
        {
            this.Left = left;
            this.Right = right;
            this.Top = top;
            this.Bottom = bottom;
        }

        public float Left { get; set; }

        public float Right { get; set; }

        public float Top { get; set; }

        public float Bottom { get; set; }
    }

    /// <summary>Author, Subject, Title and Keywords of the document, kept in the PDF's Info.</summary>
    public class DocumentInformation
    {
        private readonly PdfDocumentInformation info;

        internal DocumentInformation(PdfDocumentInformation info)
        {
            this.info = info;
        }

        public string Author
        {
            get { return this.info.Author; }
            set { this.info.Author = value; }
        }

        public string Subject
        {
            get { return this.info.Subject; }
            set { this.info.Subject = value; }
        }

        public string Title
        {
            get { return this.info.Title; }
            set { this.info.Title = value; }
        }

        public string Keywords
        {
            get { return this.info.Keywords; }
            set { this.info.Keywords = value; }
        }
    }

    /// <summary>Permissions and passwords; the document is encrypted only when one is needed.</summary>
    public class PdfSecurityOptions
    {
        public PdfSecurityOptions()
        {
            this.CanPrint = true;
        }

        public bool CanPrint { get; set; }

        public string UserPassword { get; set; }

    }

    public class ViewerPreferences
    {
        private readonly PdfDocument pdf;

        internal ViewerPreferences(PdfDocument pdf)
        {
            this.pdf = pdf;
        }

        public bool HideToolbar
        {
            get { return this.pdf.ViewerPreferences.HideToolbar; }
            set { this.pdf.ViewerPreferences.HideToolbar = value; }
        }
    }

    public class PdfPageCollection : IEnumerable<PdfPage>
    {
        private readonly Document document;
        private readonly List<PdfPage> pages = new List<PdfPage>();

        internal PdfPageCollection(Document document)
        {
            this.document = document;
        }

        public int Count
        {
            get { return this.pages.Count; }
        }

        public PdfPage this[int index]
        {
            get { return this.pages[index]; }
        }

        /// <summary>Adds a page of the document's default size, margins and orientation.</summary>
        public PdfPage AddNewPage()
        {
            return this.AddNewPage(this.document.PageSize, this.document.Margins, this.document.PageOrientation);
        }

        public PdfPage AddNewPage(PageSize pageSize, Margins margins, PageOrientation orientation)
        {
            PdfSharpCore.Pdf.PdfPage page = this.document.Pdf.AddPage();
            float w = Math.Min(pageSize.Width, pageSize.Height);
            float h = Math.Max(pageSize.Width, pageSize.Height);
            bool landscape = orientation == PageOrientation.Landscape;
            page.Width = XUnit.FromPoint(landscape ? h : w);
            page.Height = XUnit.FromPoint(landscape ? w : h);
            return this.Wrap(page, margins ?? new Margins());
        }

        internal int IndexOf(PdfPage page)
        {
            return this.pages.IndexOf(page);
        }

        internal PdfPage Wrap(PdfSharpCore.Pdf.PdfPage page, Margins margins)
        {
            PdfPage p = new PdfPage(this.document, page, margins);
            this.pages.Add(p);
            return p;
        }

        public IEnumerator<PdfPage> GetEnumerator()
        {
            return this.pages.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    public class Document
    {
        private bool pdfAMarked;

        public Document()
        {
            DejaVuFontResolver.Install();
            this.Init(new PdfDocument());
        }

        /// <summary>Opens an existing PDF; its pages can be drawn on, appended to and saved.</summary>
        public Document(Stream stream)
        {
            DejaVuFontResolver.Install();
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            copy.Position = 0;
            this.Init(PdfReader.Open(copy, PdfDocumentOpenMode.Modify));
        }

        public Document(string path)
            : this(new MemoryStream(File.ReadAllBytes(path)))
        {
        }

        internal PdfDocument Pdf { get; private set; }

        public PdfPageCollection Pages { get; private set; }

        /// <summary>Default margins of pages added without their own.</summary>
        public Margins Margins { get; set; }

        public PageSize PageSize { get; set; }

        public PageOrientation PageOrientation { get; set; }

        public PdfSecurityOptions Security { get; private set; }

        public ViewerPreferences ViewerPreferences { get; private set; }

        public DocumentInformation DocumentInformation { get; private set; }

        public CompressionLevel CompressionLevel { get; set; }

        public PdfStandardSubset PdfStandardSubset { get; set; }

        private void Init(PdfDocument pdf)
        {
            this.Pdf = pdf;
            this.Pages = new PdfPageCollection(this);
            this.Margins = new Margins();
            this.PageSize = PageSize.A4;
            this.Security = new PdfSecurityOptions();
            this.ViewerPreferences = new ViewerPreferences(pdf);
            this.DocumentInformation = new DocumentInformation(pdf.Info);
            this.CompressionLevel = CompressionLevel.Normal;
            foreach (PdfSharpCore.Pdf.PdfPage page in pdf.Pages)
            {
                this.Pages.Wrap(page, new Margins());
            }
        }

        /// <summary>Makes a PDF font from a GDI+ font (family, size in points, bold, italic).</summary>
        public PdfFont AddFont(System.Drawing.Font font)
        {
            XFontStyle style = XFontStyle.Regular;
            if (font.Bold)
            {
                style |= XFontStyle.Bold;
            }
            if (font.Italic)
            {
                style |= XFontStyle.Italic;
            }
            return new PdfFont(font.FontFamily.Name, font.SizeInPoints, style);
        }

        /// <summary>Appends every page of the other document after the pages of this one.</summary>
        public void AppendDocument(Document other)
        {
            MemoryStream ms = new MemoryStream();
            other.Save(ms);
            ms.Position = 0;
            using (PdfDocument import = PdfReader.Open(ms, PdfDocumentOpenMode.Import))
            {
                for (int i = 0; i < import.PageCount; i++)
                {
                    int n = i < other.Pages.Count ? i : other.Pages.Count - 1;
                    Margins margins = n >= 0 ? other.Pages[n].Margins : new Margins();
                    this.Pages.Wrap(this.Pdf.AddPage(import.Pages[i]), margins);
                }
            }
        }

        public void Save(Stream stream)
        {
            this.Prepare();
            this.Pdf.Save(stream, false);
        }

        public void Save(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                this.Save(fs);
            }
        }

        public void Close()
        {
            this.Pdf.Close();
        }

        private void Prepare()
        {
            PdfDocumentOptions options = this.Pdf.Options;
            options.NoCompression = this.CompressionLevel == CompressionLevel.NoCompression;
            options.CompressContentStreams = !options.NoCompression;
            options.FlateEncodeMode = this.CompressionLevel == CompressionLevel.Best ? PdfFlateEncodeMode.BestCompression : PdfFlateEncodeMode.Default;

            PdfSecurityOptions security = this.Security;
            if (!string.IsNullOrEmpty(security.UserPassword) || !security.CanPrint)
            {
                // A permission is only kept by an owner password: a random one is made.
                this.Pdf.SecuritySettings.UserPassword = security.UserPassword ?? string.Empty;
                this.Pdf.SecuritySettings.OwnerPassword = Guid.NewGuid().ToString("N");
                this.Pdf.SecuritySettings.PermitPrint = security.CanPrint;
                this.Pdf.SecuritySettings.PermitFullQualityPrint = security.CanPrint;
            }

            if (this.PdfStandardSubset == PdfStandardSubset.Pdf_A && !this.pdfAMarked)
            {
                this.MarkPdfA();
            }
        }

        /// <summary>
        /// Marks the file as PDF/A-1b as far as PdfSharpCore allows: version 1.4 and an XMP metadata
        /// stream naming the part and conformance (no colour profile is added).
        /// </summary>
        private void MarkPdfA()
        {
            this.pdfAMarked = true;
            this.Pdf.Version = 14;
            string xmp = "<?xpacket begin=\"\uFEFF\" id=\"W5M0MpCehiHzreSzNTczkc9d\"?>\n"
                + "<x:xmpmeta xmlns:x=\"adobe:ns:meta/\"><rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\">\n"
                + "<rdf:Description rdf:about=\"\" xmlns:pdfaid=\"http://www.aiim.org/pdfa/ns/id/\">"
                + "<pdfaid:part>1</pdfaid:part><pdfaid:conformance>B</pdfaid:conformance></rdf:Description>\n"
                + "<rdf:Description rdf:about=\"\" xmlns:dc=\"http://purl.org/dc/elements/1.1/\">"
                + "<dc:title><rdf:Alt><rdf:li xml:lang=\"x-default\">"
                + System.Security.SecurityElement.Escape(this.Pdf.Info.Title ?? string.Empty)
                + "</rdf:li></rdf:Alt></dc:title></rdf:Description>\n"
                + "</rdf:RDF></x:xmpmeta>\n<?xpacket end=\"w\"?>";
            PdfDictionary metadata = new PdfDictionary(this.Pdf);
            metadata.Elements["/Type"] = new PdfName("/Metadata");
            metadata.Elements["/Subtype"] = new PdfName("/XML");
            metadata.CreateStream(Encoding.UTF8.GetBytes(xmp));
            this.Pdf.Internals.AddObject(metadata);
            this.Pdf.Internals.Catalog.Elements["/Metadata"] = metadata.Reference;
        }
    }
}
