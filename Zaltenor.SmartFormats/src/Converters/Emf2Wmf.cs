/*
 * Converts an EMF picture, read from the data's stream or from its file, into WMF bytes through
 * the GDI+ flat API. Convert loads the metafile and hands it to MetafileToWmfBits. That method
 * calls the native function twice: once with no buffer to learn the needed size, then with a
 * buffer of that size to receive the bytes, placeable header included.
 */
namespace Zaltenor.SmartFormats.Converters
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Imaging;
    using System.IO;

    /// <summary>
    /// Конвертер EMF в WMF.
    /// </summary>
    internal class Emf2Wmf : BaseConverter
    {
        /// <summary>
        /// Конвертирует данные EMF в формат WMF
        /// </summary>
        /// <param name="data">Данные для конвертирования</param>
        /// <returns>Результат конвертирования</returns>
        public override IConvData Convert(IConvData data)
        {
            Metafile img = null;

            // The Stream flag in Status picks the source; otherwise FileName is opened.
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
                return ConvData.CreateFromStream(MetafileToWmfBits(img));
            }
        }

        /// <summary>
        /// Преобразует метафайл EMF в поток данных WMF
        /// </summary>
        public static Stream MetafileToWmfBits(Metafile emf)
        {
            Stream result = null;
            // The handle is released in the finally block below whether or not the conversion
            // succeeds.
            IntPtr emfHandle = emf.GetHenhmetafile();
            try
            {
                uint bufferSize = Win32NativeMethods.GdipEmfToWmfBits(
                    emfHandle,
                    0,
                    null,
                    8,
                    Win32NativeMethods.EmfToWmfBitsFlags.EmfToWmfBitsFlagsIncludePlaceable);

                var dataBuf = new byte[bufferSize];

                uint spoolSize = Win32NativeMethods.GdipEmfToWmfBits(
                    emfHandle,
                    bufferSize,
                    dataBuf,
                    8,
                    Win32NativeMethods.EmfToWmfBitsFlags.EmfToWmfBitsFlagsIncludePlaceable);

                // A zero size from the second call means the conversion failed, and the method
                // then returns null.
                if (spoolSize > 0)
                {
                    var outStream = new MemoryStream(dataBuf);
                    outStream.Write(dataBuf, 0, (int)bufferSize);
                    result = outStream;
                }
            }
            finally
            {
                Win32NativeMethods.DeleteEnhMetaFile(emfHandle);
            }

            return result;
        }
    }
}
