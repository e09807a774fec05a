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

            // The whole input is read into memory; the stream is assumed to be at its start. A read
            // may hand out fewer bytes than asked for, so it is repeated until the input ends.
            byte[] buf = new byte[inStream.Length];
            int read = 0, n;
            while (read < buf.Length && (n = inStream.Read(buf, read, buf.Length - read)) > 0)
            {
                read += n;
            }

            gzip.Write(buf, 0, read);
            gzip.Close();

            return ConvData.CreateFromStream(outStream);
        }

    }
}
