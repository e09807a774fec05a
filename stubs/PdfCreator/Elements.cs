// Stand-in for the Winnovative PDF Creator library (namespace Winnovative.PdfCreator): pages and the
// elements drawn on them (text flowing onto new pages, images, HTML drawn as its text), handed on
// to PdfSharpCore. HTML is not rendered: its text is taken with HtmlAgilityPack.
namespace Winnovative.PdfCreator
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Text;

    using HtmlAgilityPack;

    using PdfSharpCore.Drawing;
    using PdfSharpCore.Pdf;

    public class PdfFont
    {
        internal PdfFont(string family, float size, XFontStyle style)
        {
            this.XFont = new XFont(family, size, style, new XPdfFontOptions(PdfFontEncoding.Unicode));
        }

        internal XFont XFont { get; private set; }
    }

    public class AddElementResult
    {
        internal AddElementResult(RectangleF endPageBounds)
        {
            this.EndPageBounds = endPageBounds;
        }

        /// <summary>Area the element takes on its last page, relative to the page's margins.</summary>
        public RectangleF EndPageBounds { get; private set; }
    }

    public class PdfPage
    {
        internal PdfPage(Document document, PdfSharpCore.Pdf.PdfPage page, Margins margins)
        {
            this.Document = document;
            this.Page = page;
            this.Margins = margins;
        }

        internal Document Document { get; private set; }

        internal PdfSharpCore.Pdf.PdfPage Page { get; private set; }

        internal Margins Margins { get; private set; }

        public AddElementResult AddElement(PageElement element)
        {
            return element.Render(this);
        }

        internal float ContentWidth
        {
            get { return (float)this.Page.Width.Point - this.Margins.Left - this.Margins.Right; }
        }

        internal float ContentHeight
        {
            get { return (float)this.Page.Height.Point - this.Margins.Top - this.Margins.Bottom; }
        }

        internal XGraphics Open()
        {
            return XGraphics.FromPdfPage(this.Page, XGraphicsPdfPageOptions.Append);
        }

        /// <summary>The page after this one, added with the same size and margins when there is none.</summary>
        internal PdfPage Next()
        {
            PdfPageCollection pages = this.Document.Pages;
            int index = pages.IndexOf(this);
            if (index + 1 < pages.Count)
            {
                return pages[index + 1];
            }
            PageSize size = new PageSize((float)this.Page.Width.Point, (float)this.Page.Height.Point);
            return pages.AddNewPage(size, this.Margins, this.Page.Width > this.Page.Height ? PageOrientation.Landscape : PageOrientation.Portrait);
        }
    }

    /// <summary>An element placed at X, Y from the top left corner inside the page's margins.</summary>
    public abstract class PageElement
    {
        protected PageElement(float x, float y)
        {
            this.X = x;
            this.Y = y;
        }

        internal float X { get; private set; }

        internal float Y { get; private set; }

        internal abstract AddElementResult Render(PdfPage page);

        /// <summary>Draws the text line by line, wrapped to the page width, going on to next pages.</summary>
        internal AddElementResult Flow(PdfPage page, string text, XFont font)
        {
            float lineHeight = (float)font.GetHeight();
            float y = this.Y;
            float top = y;
            float width = page.ContentWidth - this.X;
            XGraphics gfx = page.Open();
            try
            {
                string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Replace("\t", "    ").Split('\n');
                foreach (string source in lines)
                {
                    foreach (string line in Wrap(gfx, font, source, width))
                    {
                        if (y + lineHeight > page.ContentHeight && y > 0)
                        {
                            gfx.Dispose();
                            page = page.Next();
                            gfx = page.Open();
                            y = 0;
                            top = 0;
                        }
                        if (line.Length > 0)
                        {
                            gfx.DrawString(line, font, XBrushes.Black, page.Margins.Left + this.X, page.Margins.Top + y, XStringFormats.TopLeft);
                        }
                        y += lineHeight;
                    }
                }
            }
            finally
            {
                gfx.Dispose();
            }
            return new AddElementResult(new RectangleF(this.X, top, width, y - top));
        }

        private static IEnumerable<string> Wrap(XGraphics gfx, XFont font, string line, float width)
        {
            while (line.Length > 1 && gfx.MeasureString(line, font).Width > width)
            {
                int n = 1;
                while (n < line.Length && gfx.MeasureString(line.Substring(0, n + 1), font).Width <= width)
                {
                    n++;
                }
                int space = line.LastIndexOf(' ', n);
                if (space > 0)
                {
                    yield return line.Substring(0, space);
                    line = line.Substring(space + 1);
                }
                else
                {
                    yield return line.Substring(0, n);
                    line = line.Substring(n);
                }
            }
            yield return line;
        }
    }

    public class TextElement : PageElement
    {
        public TextElement(float x, float y, string text, PdfFont font)
            : base(x, y)
        {
            this.Text = text;
            this.Font = font;
        }

        internal string Text { get; private set; }

        internal PdfFont Font { get; private set; }

        internal override AddElementResult Render(PdfPage page)
        {
            return this.Flow(page, this.Text ?? string.Empty, this.Font.XFont);
        }
    }

    public class ImageElement : PageElement
    {
        public ImageElement(float x, float y, Image image)
            : base(x, y)
        {
            this.Image = image;
        }

        internal Image Image { get; private set; }

        /// <summary>When set, every frame (page) of the image is drawn, each on its own page.</summary>
        public bool RenderMultiFrame { get; set; }

        /// <summary>Draws each frame at its own resolution, shrunk to fit the page; a frame that does not fit below goes to the next page.</summary>
        internal override AddElementResult Render(PdfPage page)
        {
            FrameDimension dimension = new FrameDimension(this.Image.FrameDimensionsList[0]);
            int frames = this.RenderMultiFrame ? this.Image.GetFrameCount(dimension) : 1;
            float y = this.Y;
            float w = 0;
            float h = 0;
            for (int i = 0; i < frames; i++)
            {
                if (frames > 1)
                {
                    this.Image.SelectActiveFrame(dimension, i);
                }
                MemoryStream png = new MemoryStream();
                this.Image.Save(png, ImageFormat.Png);
                byte[] bytes = png.ToArray();
                float dpiX = this.Image.HorizontalResolution > 0 ? this.Image.HorizontalResolution : 96;
                float dpiY = this.Image.VerticalResolution > 0 ? this.Image.VerticalResolution : 96;
                w = this.Image.Width * 72f / dpiX;
                h = this.Image.Height * 72f / dpiY;
                float scale = Math.Min(1f, Math.Min((page.ContentWidth - this.X) / w, page.ContentHeight / h));
                w *= scale;
                h *= scale;
                if (i > 0 || (y + h > page.ContentHeight && y > 0))
                {
                    page = page.Next();
                    y = 0;
                }
                using (XGraphics gfx = page.Open())
                using (XImage image = XImage.FromStream(() => new MemoryStream(bytes)))
                {
                    gfx.DrawImage(image, page.Margins.Left + this.X, page.Margins.Top + y, w, h);
                }
                y += h;
            }
            return new AddElementResult(new RectangleF(this.X, y - h, w, h));
        }
    }

    /// <summary>HTML from a file path or file:// URL, drawn as its text in a 10 point sans-serif font.</summary>
    public class HtmlToPdfElement : PageElement
    {
        public HtmlToPdfElement(float x, float y, string url)
            : base(x, y)
        {
            this.Url = url;
        }

        internal string Url { get; private set; }

        /// <summary>
        /// FitWidth, EmbedFonts, LiveUrlsEnabled and HtmlViewerWidth are only stored here and
        /// Render never reads them, while the library uses them to fit the HTML to the page width,
        /// embed the fonts, keep links clickable and set the width the HTML is laid out at.
        /// </summary>
        public bool FitWidth { get; set; }

        public bool EmbedFonts { get; set; }

        public bool LiveUrlsEnabled { get; set; }

        public int HtmlViewerWidth { get; set; }

        internal override AddElementResult Render(PdfPage page)
        {
            Uri uri;
            string path = Uri.TryCreate(this.Url, UriKind.Absolute, out uri) && uri.IsFile ? uri.LocalPath : this.Url;
            HtmlDocument html = new HtmlDocument();
            // An http or https URL is not fetched here: TryCreate succeeds but IsFile is false, so
            // the URL string itself goes to Load as a file path, while the library downloads the
            // page.
            html.Load(path);
            HtmlNode body = html.DocumentNode.SelectSingleNode("//body") ?? html.DocumentNode;
            XFont font = new XFont("DejaVu Sans", 10, XFontStyle.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode));
            return this.Flow(page, HtmlText.Of(body), font);
        }
    }

    /// <summary>Text of an HTML tree as a browser lays it out: block elements on their own lines.</summary>
    internal static class HtmlText
    {
        private static readonly HashSet<string> Blocks = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "li", "tr", "table", "ul", "ol", "pre", "blockquote",
            "hr", "dl", "dt", "dd", "form", "address", "section", "article", "header", "footer", "title", "body"
        };

        internal static string Of(HtmlNode node)
        {
            StringBuilder sb = new StringBuilder();
            Walk(node, sb, false);
            string[] lines = sb.ToString().Split('\n');
            StringBuilder result = new StringBuilder();
            bool blank = true;
            foreach (string l in lines)
            {
                string line = l.Trim(' ');
                if (line.Length == 0 && blank)
                {
                    continue;
                }
                blank = line.Length == 0;
                result.Append(line).Append('\n');
            }
            return result.ToString().TrimEnd('\n');
        }

        private static void Walk(HtmlNode node, StringBuilder sb, bool pre)
        {
            switch (node.NodeType)
            {
                case HtmlNodeType.Comment:
                    return;
                case HtmlNodeType.Text:
                    string text = HtmlEntity.DeEntitize(node.InnerText);
                    if (!pre)
                    {
                        text = System.Text.RegularExpressions.Regex.Replace(text, @"\s+", " ");
                        if (text == " " && (sb.Length == 0 || sb[sb.Length - 1] == '\n' || sb[sb.Length - 1] == ' '))
                        {
                            return;
                        }
                    }
                    sb.Append(text);
                    return;
            }
            string name = node.Name;
            if (name == "script" || name == "style" || name == "head")
            {
                return;
            }
            if (name == "br")
            {
                sb.Append('\n');
                return;
            }
            bool block = Blocks.Contains(name);
            if (block)
            {
                sb.Append('\n');
            }
            foreach (HtmlNode child in node.ChildNodes)
            {
                Walk(child, sb, pre || name == "pre");
            }
            if (block)
            {
                sb.Append('\n');
            }
            else if (name == "td" || name == "th")
            {
                sb.Append(' ');
            }
        }
    }
}
