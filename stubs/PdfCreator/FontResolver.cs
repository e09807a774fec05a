// Stand-in helper for the Winnovative/EvoPdf PDF libraries: maps the font families the callers ask
// for (GDI+ names such as Courier New, Arial, Times New Roman) onto the DejaVu fonts for PdfSharpCore.
// Where the DejaVu files are absent, PdfSharpCore's own resolver answers.
namespace Winnovative.PdfCreator
{
    using System.IO;

    using PdfSharpCore.Fonts;

    internal class DejaVuFontResolver : IFontResolver
    {
        private const string Dir = "/usr/share/fonts/truetype/dejavu";

        private static readonly object Sync = new object();
        private static bool installed;

        private readonly IFontResolver fallback = new PdfSharpCore.Utils.FontResolver();

        /// <summary>Installs the resolver once, before the first font is made.</summary>
        internal static void Install()
        {
            lock (Sync)
            {
                if (installed)
                {
                    return;
                }
                installed = true;
                if (Directory.Exists(Dir))
                {
                    GlobalFontSettings.FontResolver = new DejaVuFontResolver();
                }
            }
        }

        public string DefaultFontName
        {
            get { return "DejaVu Sans"; }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            string name = (familyName ?? string.Empty).ToLowerInvariant();
            string face;
            string slant = "Oblique";
            if (name.Contains("mono") || name.Contains("courier") || name.Contains("consol") || name.Contains("console"))
            {
                face = "DejaVuSansMono";
            }
            else if ((name.Contains("serif") && !name.Contains("sans")) || name.Contains("times") || name.Contains("georgia"))
            {
                face = "DejaVuSerif";
                slant = "Italic";
            }
            else
            {
                face = "DejaVuSans";
            }

            string style = (isBold ? "Bold" : string.Empty) + (isItalic ? slant : string.Empty);
            if (style.Length > 0)
            {
                face += "-" + style;
            }
            return new FontResolverInfo(face);
        }

        public byte[] GetFont(string faceName)
        {
            string path = Path.Combine(Dir, faceName + ".ttf");
            return File.Exists(path) ? File.ReadAllBytes(path) : this.fallback.GetFont(faceName);
        }
    }
}
