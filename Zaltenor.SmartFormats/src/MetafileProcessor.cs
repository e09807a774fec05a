/*
 * Rasterizes a Windows metafile, read from the data's stream or file, into a 32-bit bitmap of the
 * metafile's own size, which becomes the processor's Image.
 */
namespace Zaltenor.SmartFormats
{
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Drawing.Text;
    using System.Windows;

    /// <summary>
    /// Процессор для какртинок Windows Metafile
    /// </summary>
    internal class MetafileProcessor : ImageProcessor
    {
        #region Overrides

        public override void Load(IConvData data)
        {
            Metafile metaFile = null;

            if ((data.Status & ConvDataState.Stream) != 0)
            {
                metaFile = new Metafile(data.Stream);
            }
            else
            {
                metaFile = new Metafile(data.FileName);
            }

            Bitmap bitmap = null;

            // The metafile is disposed once drawing ends; the bitmap is kept and afterwards
            // belongs to Image.
            using (metaFile)
            {
                // The bitmap has no alpha channel, and the white fill below makes every area the
                // picture leaves uncovered appear white.
                bitmap = new Bitmap(metaFile.Width, metaFile.Height, PixelFormat.Format32bppRgb);
                using (Graphics graph = Graphics.FromImage(bitmap))
                {
                    // Anti-aliasing and bicubic interpolation smooth the lines, text and scaled
                    // bitmaps inside the metafile.
                    graph.SmoothingMode = SmoothingMode.AntiAlias;

                    graph.CompositingQuality = CompositingQuality.HighQuality;
                    graph.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    graph.TextRenderingHint = TextRenderingHint.AntiAlias;

                    graph.Clear(System.Drawing.Color.White);

                    // universal helper
                    graph.DrawImage(metaFile, 0, 0, metaFile.Width, metaFile.Height);
                }
            }

            this.Image = bitmap;
        }

        #endregion Overrides
    }
}
