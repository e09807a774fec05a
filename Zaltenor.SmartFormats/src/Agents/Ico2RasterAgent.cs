/*
 * Specializes RasterAgent for ICO input by fixing the input side to ImageFormat.Icon.
 * RasterAgent's name table lacks that format, so the ToString override supplies "ico". Create
 * builds an Ico2Raster for the output format chosen at construction.
 */
using System.Drawing.Imaging;
using Zaltenor.SmartFormats.Constants.Converters;

namespace Zaltenor.SmartFormats.Agents
{
    /// <summary>
    /// Converts ICO input to the raster format chosen at construction.
    /// </summary>
    internal class Ico2RasterAgent : RasterAgent
    {
        internal Ico2RasterAgent(ImageFormat format) : base(ImageFormat.Icon, format)
        {
        }

		protected override string ToString(ImageFormat format)
		{
			if (ImageFormat.Icon.Equals(format))
			{
				return "ico";
			}

			return base.ToString(format);
		}

        public override Converters.IConverter Create()
        {
            return new Zaltenor.SmartFormats.Converters.Ico2Raster(_out_format);
        }
    }
}
