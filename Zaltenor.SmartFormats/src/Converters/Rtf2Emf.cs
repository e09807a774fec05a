/*
 * Turns an RTF document into an EMF picture of its plain text. A RichTextBox parses the RTF and
 * yields the characters only. The text is measured in a 10-point sans-serif font on the screen,
 * drawn black on white into a metafile of that size, and returned as EMF bytes through
 * Wmf2Emf.MetafileToEmfBits.
 */
namespace Zaltenor.SmartFormats.Converters
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Конвертер RTF в EMF: the text of the document is drawn into an enhanced metafile.
    /// </summary>
    internal class Rtf2Emf : BaseConverter
    {
        public override IConvData Convert(IConvData data)
        {
            string text;
            using (RichTextBox box = new RichTextBox())
            {
                // The input is read from data.Stream when data.Status has the Stream flag, and
                // otherwise from data.FileName.
                using (StreamReader reader = (data.Status & ConvDataState.Stream) != 0 ? new StreamReader(data.Stream) : new StreamReader(data.FileName))
                {
                    box.Rtf = reader.ReadToEnd();
                }

                text = box.Text;
            }

            using (Font font = new Font(FontFamily.GenericSansSerif, 10, GraphicsUnit.Point))
            using (Graphics screen = Graphics.FromHwnd(IntPtr.Zero))
            {
                SizeF size = screen.MeasureString(text, font);
                // The screen's device context serves only as the reference device for the new
                // metafile. It is released straight away, because the Graphics cannot be used
                // while its HDC is held.
                IntPtr hdc = screen.GetHdc();
                Metafile metafile = new Metafile(new MemoryStream(), hdc, new RectangleF(PointF.Empty, size), MetafileFrameUnit.Pixel, EmfType.EmfOnly);
                screen.ReleaseHdc();

                using (metafile)
                {
                    using (Graphics g = Graphics.FromImage(metafile))
                    {
                        g.Clear(Color.White);
                        g.DrawString(text, font, Brushes.Black, 0, 0);
                    }

                    // This runs after the drawing Graphics has been disposed, which ends the
                    // metafile recording, so the bytes contain every drawn command.
                    return ConvData.CreateFromStream(Wmf2Emf.MetafileToEmfBits(metafile));
                }
            }
        }
    }
}
