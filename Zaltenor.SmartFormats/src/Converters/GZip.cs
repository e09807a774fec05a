using System.IO.Compression;

namespace Zaltenor.SmartFormats.Converters
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Imaging;
    using System.IO;

    /// <summary>
    /// Упаковщик данных в GZip.
    /// </summary>
    internal class Gzip : BaseConverter
    {
        public override IConvData Convert(IConvData data)
        {
            var inStream = data.Stream;
            var outStream = new MemoryStream();

            // leaveOpen is true so that closing the gzip stream flushes its trailer but keeps the
            // output stream usable.
            GZipStream gzip = new GZipStream(outStream, CompressionMode.Compress, true);

            // The whole input is copied, read after read until it ends; the stream is assumed to be
            // at its start.
            inStream.CopyTo(gzip);
            gzip.Close();

            return ConvData.CreateFromStream(outStream);
        }

    }
}
