/*
 * Converts a metafile that GDI+ can load, such as WMF, into EMF bytes. Convert loads a Metafile
 * from the input stream or file. MetafileToEmfBits, which Rtf2Emf also uses, copies the EMF data
 * out through the enhanced-metafile handle.
 */
namespace Zaltenor.SmartFormats.Converters
{
    using System;
    using System.Drawing.Imaging;
    using System.IO;

    /// <summary>
    /// Конвертер WMF в EMF.
    /// </summary>
    internal class Wmf2Emf : BaseConverter
    {
        public override IConvData Convert(IConvData data)
        {
            Metafile img = null;

            if ((data.Status & ConvDataState.Stream) != 0)
            {
                img = new Metafile(data.Stream);
            }
            else
            {
                img = new Metafile(data.FileName);
            }

            using (img)
            {
                return ConvData.CreateFromStream(MetafileToEmfBits(img));
            }
        }

        /// <summary>
        /// The EMF bytes of a metafile, through its GDI handle (Windows GDI only).
        /// </summary>
        public static Stream MetafileToEmfBits(Metafile metafile)
        {
            // Once GetHenhmetafile has been called, the Metafile object can no longer be used for
            // drawing. The handle itself is freed in the finally block, and the caller still
            // disposes the Metafile.
            IntPtr emf = metafile.GetHenhmetafile();
            try
            {
                // The first call passes no buffer and gives the byte count. The second call fills
                // a buffer of exactly that size.
                uint size = Win32NativeMethods.GetEnhMetaFileBits(emf, 0, null);
                byte[] buffer = new byte[size];
                Win32NativeMethods.GetEnhMetaFileBits(emf, size, buffer);
                return new MemoryStream(buffer);
            }
            finally
            {
                Win32NativeMethods.DeleteEnhMetaFile(emf);
            }
        }
    }
}
