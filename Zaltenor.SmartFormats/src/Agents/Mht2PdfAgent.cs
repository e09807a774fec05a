/*
 * Registers the conversion from "mht" to "pdf" at weight 1. Each Create call returns a separate
 * Converters.Mht2Pdf instance.
 */
using Zaltenor.SmartFormats.Constants.Converters;

namespace Zaltenor.SmartFormats.Agents
{
	internal class Mht2PdfAgent : IAgent
	{
		#region IAgent Members

		public string Description
		{
			get { return "MHT to PDF converter"; }
		}

		public string From
		{
			get { return "mht"; }
		}

		public string To
		{
			get { return "pdf"; }
		}

        public int Weight
        {
            get { return 1; }
        }

		public Converters.IConverter Create()
		{
			return new Converters.Mht2Pdf();
		}

		#endregion
	}
}
