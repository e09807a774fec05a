namespace Zaltenor.SmartFormats
{
    using System.IO;
    using System.Text;

    /// <summary>
    /// Data held in a stream or in a file. A file's stream is opened for reading when first asked
    /// for; a held file is deleted when the data is disposed.
    /// </summary>
    public class ConvData : IConvData
    {
        protected Stream _stream;
        private string _file;
        private bool _hold;

        protected ConvData()
        {
        }

        public ConvDataState Status { get; protected set; }

        public virtual Stream Stream
        {
            get
            {
                if (_stream == null && _file != null)
                {
                    _stream = File.OpenRead(_file);
                }

                return _stream;
            }
        }

        public string FileName
        {
            get { return _file; }
        }

        /// <summary>
        /// Takes the stream from its start; the stream belongs to the data from now on.
        /// </summary>
        public static IConvData CreateFromStream(Stream stream)
        {
            stream.Position = 0;
            return new ConvData { _stream = stream, Status = ConvDataState.Stream };
        }

        /// <summary>
        /// The text is kept as UTF-8 with a byte order mark.
        /// </summary>
        public static IConvData CreateFromString(string text)
        {
            MemoryStream mem = new MemoryStream();
            StreamWriter writer = new StreamWriter(mem, Encoding.UTF8);
            writer.Write(text);
            writer.Flush();
            return CreateFromStream(mem);
        }

        public static IConvData CreateFromFile(string path)
        {
            return new ConvData { _file = path, Status = ConvDataState.File };
        }

        /// <summary>
        /// Keeps the file until the returned data is disposed, then deletes it.
        /// </summary>
        public static IConvData HoldFile(string path)
        {
            return new ConvData { _file = path, _hold = true, Status = ConvDataState.File };
        }

        /// <summary>
        /// A file is copied; a stream is written from its start and left at its start.
        /// </summary>
        public virtual void Save(string path)
        {
            if ((Status & ConvDataState.File) != 0)
            {
                File.Copy(_file, path, true);
                return;
            }

            using (FileStream file = File.Create(path))
            {
                Stream.Position = 0;
                Stream.CopyTo(file);
                Stream.Position = 0;
            }
        }

        public virtual void Dispose()
        {
            if (_stream != null)
            {
                _stream.Dispose();
                _stream = null;
            }

            if (_hold)
            {
                File.Delete(_file);
                _hold = false;
            }
        }
    }
}
