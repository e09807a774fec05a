/*
 * Describes an EMF-to-raster conversion: the base agent gets EMF as the source and the given
 * format as the target, and Create builds an Emf2Raster converter for that target format.
 */
using System.Drawing.Imaging;
using Zaltenor.SmartFormats.Constants.Converters;

namespace Zaltenor.SmartFormats.Agents
{
    internal class Emf2RasterAgent : RasterAgent
    {
        internal Emf2RasterAgent(ImageFormat format) : base(ImageFormat.Emf, format)
        {
        }

		/// <summary>
		/// Names EMF as "emf"; any other format falls back to the base naming.
		/// </summary>
		protected override string ToString(ImageFormat format)
		{
			if (ImageFormat.Emf == format)
			{
				return "emf";
			}

			return base.ToString(format);
		}

        public override int Weight
        {
            get
            {
                // Weight 5, against 0 or 1 for the other agents.
                return 5;
            }
        }

        public override Converters.IConverter Create()
        {
            return new Zaltenor.SmartFormats.Converters.Emf2Raster(_out_format);
        }
    }
}
