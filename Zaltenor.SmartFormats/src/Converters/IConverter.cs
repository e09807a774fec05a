namespace Zaltenor.SmartFormats.Converters
{
    using System;

    using Zaltenor.Toys;

    /// <summary>
    /// Converts data of one format into another; a null result means no output.
    /// </summary>
    public interface IConverter : IDisposable
    {
        IConvData Convert(IConvData data);

        PropertyStorage Properties { get; set; }
    }
}
