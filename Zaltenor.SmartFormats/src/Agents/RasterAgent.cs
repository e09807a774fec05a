/*
 * Describes one conversion between two raster formats. The constructor stores the input and output
 * ImageFormat, and From and To turn them into lower-case names through the Formats and Names
 * tables. Description is built from those names, and Create returns a RasterConverter that targets
 * the output format.
 */
using System.Drawing.Imaging;

namespace Zaltenor.SmartFormats.Agents
{
    /// <summary>
    /// Converts one raster format to another.
    /// </summary>
    internal class RasterAgent : IAgent
    {
        /// <summary>
        /// The raster formats converted between, and their names.
        /// </summary>
        internal static readonly ImageFormat[] Formats = { ImageFormat.Bmp, ImageFormat.Png, ImageFormat.Jpeg, ImageFormat.Gif, ImageFormat.Tiff };
        /// <summary>
        /// Names must stay in the same order as Formats. Name finds a format's index in Formats and
        /// returns the string at that same index, so ImageFormat.Gif at index 3 gives "gif".
        /// </summary>
        private static readonly string[] Names = { "bmp", "png", "jpeg", "gif", "tiff" };

        protected ImageFormat _in_format;
        protected ImageFormat _out_format;

        internal RasterAgent(ImageFormat from, ImageFormat to)
        {
            _in_format = from;
            _out_format = to;
        }

        internal static string Name(ImageFormat format)
        {
            // ImageFormat.Equals compares format GUIDs, so a separately created ImageFormat with a
            // known GUID is found too. A format outside the table gives an index of -1 and
            // therefore null.
            int i = System.Array.IndexOf(Formats, format);
            return i < 0 ? null : Names[i];
        }

        /// <summary>
        /// This is virtual so that a subclass can name a format missing from the table, as
        /// Ico2RasterAgent does for icons.
        /// </summary>
        protected virtual string ToString(ImageFormat format)
        {
            return Name(format);
        }

        #region IAgent Members

        public string Description
        {
            // For example, Png to Jpeg gives "PNG to JPEG converter".
            get { return From.ToUpper() + " to " + To.ToUpper() + " converter"; }
        }

        public string From
        {
            get { return ToString(_in_format); }
        }

        public string To
        {
            get { return ToString(_out_format); }
        }

        public virtual int Weight
        {
            get { return 1; }
        }

        public virtual Converters.IConverter Create()
        {
            return new Converters.RasterConverter(_out_format);
        }

        #endregion
    }
}
