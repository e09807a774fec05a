/*
 * Registers the conversion from "html" to "pdf" at weight 1. Each Create call returns a separate
 * Converters.Html2Pdf instance.
 */
using Zaltenor.SmartFormats.Constants.Converters;

namespace Zaltenor.SmartFormats.Agents
{
	internal class Html2PdfAgent : IAgent
	{
		#region IAgent Members

		public string Description
		{
			get { return "HTML to PDF converter (Adobe Portable Document Format)"; }
		}

		public string From
		{
			get { return "html"; }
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
			return new Converters.Html2Pdf();
		}

		#endregion
	}
}
