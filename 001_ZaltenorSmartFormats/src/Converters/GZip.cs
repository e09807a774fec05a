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

            // The whole input is read into memory in one go; the stream is assumed to be at its
            // start.
            byte[] buf = new byte[inStream.Length];
            inStream.Read(buf, 0, (int)inStream.Length);

            gzip.Write(buf, 0, (int)inStream.Length);
            gzip.Close();

            return ConvData.CreateFromStream(outStream);
        }

    }
}
