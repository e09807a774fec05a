/*
 * Advertises a plain-text-to-PDF conversion from "txt" to "pdf" with weight 1; each Create call
 * returns a new Txt2Pdf converter.
 */
using Zaltenor.SmartFormats.Constants.Converters;

namespace Zaltenor.SmartFormats.Agents
{
	internal class Txt2PdfAgent : IAgent
	{
		#region IAgent Members

		public string Description
		{
			get { return "TXT to PDF converter (Adobe Portable Document Format)"; }
		}

		public string From
		{
			get { return "txt"; }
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
			return new Converters.Txt2Pdf();
		}

		#endregion
	}
}
