/*
 * Registers the GZip packer, the reverse of GUnzipAgent: any input format goes to "gz" at weight
 * 1, and each Create call returns a new Converters.Gzip.
 */
using Zaltenor.SmartFormats.Constants.Converters;

namespace Zaltenor.SmartFormats.Agents
{
	internal class GzipAgent : IAgent
	{
		#region IAgent Members

		public string Description
		{
			get { return "GZip packer"; }
		}

		public string From
		{
			get { return Format.Any; }
		}

		public string To
		{
			get { return "gz"; }
		}

        public int Weight
        {
            get { return 1; }
        }

		public Converters.IConverter Create()
		{
			return new Converters.Gzip();
		}

		#endregion
	}
}
