namespace Zaltenor.SmartFormats
{
    using System;
    using System.IO;

    /// <summary>
    /// Where the data of a conversion lives.
    /// </summary>
    [Flags]
    public enum ConvDataState
    {
        Stream = 1,
        File = 2,
    }

    /// <summary>
    /// Data handed to and returned by converters and mergers.
    /// </summary>
    public interface IConvData : IDisposable
    {
        ConvDataState Status { get; }

        Stream Stream { get; }

        string FileName { get; }

        void Save(string path);
    }
}
