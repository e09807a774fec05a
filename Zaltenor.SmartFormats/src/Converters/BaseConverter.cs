namespace Zaltenor.SmartFormats.Converters
{
    using System.Collections.Generic;
    using System.IO;

    using Zaltenor.Toys;

    /// <summary>
    /// Base of the converters: properties that are never null, and temporary file names whose
    /// files are deleted on Dispose.
    /// </summary>
    public abstract class BaseConverter : IConverter
    {
        private PropertyStorage _properties = new PropertyStorage();
        private List<string> _tmpFiles = new List<string>();

        public abstract IConvData Convert(IConvData data);

        public PropertyStorage Properties
        {
            get { return _properties; }
            set { _properties = value ?? new PropertyStorage(); }
        }

        /// <summary>
        /// A new file name with the extension ext in the process temp folder.
        /// </summary>
        protected string GetTmpFileName(string ext)
        {
            Directory.CreateDirectory(TempFolder.ProcessFolder);
            string name = Path.Combine(TempFolder.ProcessFolder, Path.GetRandomFileName() + "." + ext);
            _tmpFiles.Add(name);
            return name;
        }

        public virtual void Dispose()
        {
            foreach (string name in _tmpFiles)
            {
                try
                {
                    File.Delete(name);
                }
                catch
                {
                }
            }

            _tmpFiles.Clear();
        }
    }
}
