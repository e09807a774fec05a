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
            // leaveOpen is true so that closing the gzip stream keeps the input stream usable.
            GZipStream gzip = new GZipStream(inStream, CompressionMode.Decompress, true);

            gzip.CopyTo(outStream);
            gzip.Close();

            return ConvData.CreateFromStream(outStream);
        }
    }
}
