/*
 * Holds one loaded raster Image and works on it in place. Load reads the image from the stream or
 * file of an IConvData. Resize replaces it with a scaled bitmap and disposes the old one, and Save
 * writes it in ImageFormat, which must be set before saving. JPEG output goes through the JPEG
 * encoder with JpegQuality, and every other format through plain Image.Save.
 */
namespace Zaltenor.SmartFormats
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.IO;

    /// <summary>
    /// Loads a raster picture, resizes it and saves it in ImageFormat.
    /// </summary>
    internal class ImageProcessor
    {
        public Image Image { get; protected set; }

        public ImageFormat ImageFormat { get; set; }

        /// <summary>
        /// Used only when saving JPEG.
        /// </summary>
        public int JpegQuality { get; set; } = 90;

        public virtual void Load(IConvData data)
        {
            if ((data.Status & ConvDataState.Stream) != 0)
            {
                // Image.FromStream needs its stream kept open for as long as the Image is used, so
                // data.Stream must not be closed before then.
                this.Image = Image.FromStream(data.Stream);
            }
            else
            {
                this.Image = Image.FromFile(data.FileName);
            }
        }

        public void Save(Stream stream)
        {
            // If no JPEG encoder is found, the loop ends without returning, and the plain save
            // below writes JPEG without the quality setting.
            if (ImageFormat.Jpeg.Equals(this.ImageFormat))
            {
                foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
                {
                    if (codec.FormatID == ImageFormat.Jpeg.Guid)
                    {
                        EncoderParameters parameters = new EncoderParameters(1);
                        // JpegQuality is an int, which C# widens to the long overload, and the
                        // JPEG quality parameter expects a long.
                        parameters.Param[0] = new EncoderParameter(Encoder.Quality, JpegQuality);
                        this.Image.Save(stream, codec, parameters);
                        return;
                    }
                }
            }

            this.Image.Save(stream, this.ImageFormat);
        }

        /// <summary>
        /// Multiplies both sides by factor, keeping at least one pixel.
        /// </summary>
        public void Resize(float factor)
        {
            // For example, a 640x480 image with factor 0.25 becomes 160x120. With factor 0.001
            // both sides would fall below 1, so Max keeps them at 1. The cast truncates, so half
            // of 333 gives 166.
            Resize((int)System.Math.Max(1, Image.Width * factor), (int)System.Math.Max(1, Image.Height * factor));
        }

        public void Resize(int width, int height)
        {
            // The new bitmap takes the default 32-bit ARGB pixel format, whatever the source's
            // format was.
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics graph = Graphics.FromImage(bitmap))
            {
                graph.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graph.DrawImage(this.Image, 0, 0, width, height);
            }

            // The old image is disposed only after it has been drawn into the new bitmap.
            this.Image.Dispose();
            this.Image = bitmap;
        }
    }
}
