/*
 * Joins two EMF pictures into one, with the second placed below the first. Merge loads both and
 * creates an empty metafile tied to the screen's device context, sized to hold both. It draws them
 * onto a white background, then copies the finished metafile's raw bytes into a memory stream for
 * the result.
 */
namespace Zaltenor.SmartFormats.Mergers
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;

    /// <summary>
    /// Класс, выполняющий склейку документов формата EMF.
    /// </summary>
    internal class MergerEmf : MergerBase
    {
        /// <inheritdoc />
        public override IConvData Merge(IConvData doc1, IConvData doc2)
        {
            IConvData[] docs = { doc1, doc2 };

            Metafile[] img = new Metafile[2];

            // Create the bit images
            for (int i = 0; i < 2; i++)
            {
                if ((docs[i].Status & ConvDataState.Stream) != 0)
                {
                    img[i] = new Metafile(docs[i].Stream);
                }
                else
                {
                    img[i] = new Metafile(docs[i].FileName);
                }
            }

            // Example: pictures of 100×40 and 80×60 give a 100×100 frame, and the second is drawn
            // at y = 40.
            int width = Math.Max(img[0].Width, img[1].Width);
            int height = img[0].Height + img[1].Height;
            RectangleF rc = new RectangleF(0, 0, width, height);

            // A device context for the whole screen serves only as the reference for creating the
            // metafile and is released once the metafile exists.
            Graphics g = Graphics.FromHwnd(IntPtr.Zero);
            var hdc = g.GetHdc();
            var metaFile = new Metafile(new MemoryStream(), hdc, rc, MetafileFrameUnit.Pixel, EmfType.EmfOnly);

            g.ReleaseHdc();
            g.Dispose();

            g = Graphics.FromImage(metaFile);

            g.PageUnit = GraphicsUnit.Pixel;
            g.SetClip(rc);
            g.FillRectangle(Brushes.White, rc);
            g.DrawImage(img[0], 0, 0);
            g.DrawImage(img[1], 0, img[0].Height);
            g.Dispose();

            // ok here we save the image
            var emf = metaFile.GetHenhmetafile();
            // The first call, with no buffer, returns the size needed; the second fills a buffer
            // of that size.
            var sz = Win32NativeMethods.GetEnhMetaFileBits(emf, 0, null);
            var buffer = new byte[sz];
            Win32NativeMethods.GetEnhMetaFileBits(emf, sz, buffer);
            var file = new MemoryStream((int)sz);

            file.Write(buffer, 0, (int)sz);
            // The handle, the new metafile and the two pictures are done with.
            Win32NativeMethods.DeleteEnhMetaFile(emf);
            metaFile.Dispose();
            img[0].Dispose();
            img[1].Dispose();

            return ConvData.CreateFromStream(file);
        }
    }
}
