/*
 * Registers the GZip unpacker as an IAgent: its input is "gz", its output is Format.Any, its
 * weight is 1, and each Create call returns a new Converters.GUnzip.
 */
using Zaltenor.SmartFormats.Constants.Converters;

namespace Zaltenor.SmartFormats.Agents
{
	internal class GUnzipAgent : IAgent
	{
		#region IAgent Members

		public string Description
		{
			get { return "GZip unpacker"; }
		}

		public string From
		{
			get { return "gz"; }
		}

		public string To
		{
			get { return Format.Any; }
		}

        public int Weight
        {
            get { return 1; }
        }

		public Converters.IConverter Create()
		{
			return new Converters.GUnzip();
		}

		#endregion
	}
}
