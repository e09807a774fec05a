/*
 * Holds the text constants used as descriptions of the converters' adjustable properties: JPEG
 * quality, scale, aspect-ratio locking, height and width.
 */
namespace Zaltenor.SmartFormats
{
    /// <summary>
    /// Descriptions of the converter properties.
    /// </summary>
    internal static class Localizer
    {
        internal const string Desc_Quality = "JPEG quality, 1 to 100";
        internal const string Desc_Scale = "Scale in percent";
        internal const string Desc_LockAspectRatio = "Keep the aspect ratio when Height or Width is set";
        internal const string Desc_Height = "Height in pixels";
        internal const string Desc_Width = "Width in pixels";
    }
}
