using System.IO.Compression;

namespace Zaltenor.SmartFormats.Converters
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Imaging;
    using System.IO;

    /// <summary>
    /// Распаковщик данных GZip.
    /// </summary>
    internal class GUnzip : BaseConverter
    {
        public override IConvData Convert(IConvData data)
        {
            var inStream = data.Stream;
            var outStream = new MemoryStream();
            // The input must hold gzip data from its current position; the whole decompressed
            // result is kept in memory.
            GZipStream gzip = new GZipStream(inStream, CompressionMode.Decompress);

            gzip.CopyTo(outStream);

            return ConvData.CreateFromStream(outStream);
        }
    }
}
