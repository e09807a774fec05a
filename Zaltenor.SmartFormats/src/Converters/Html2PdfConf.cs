/*
 * Holds a shared, mutable HTML viewer width that the HTML-to-PDF converters apply only when it is
 * above zero.
 */
namespace Zaltenor.SmartFormats.Converters
{
    internal class Html2PdfConf
    {
        static internal int HtmlViewerWidth = 800;
    }
}
