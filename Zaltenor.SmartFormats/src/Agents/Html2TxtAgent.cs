/*
 * Registers the conversion from "html" to "txt" at weight 1. Each Create call returns a separate
 * Converters.Html2Txt instance.
 */
using Zaltenor.SmartFormats.Constants.Converters;

namespace Zaltenor.SmartFormats.Agents
{
	internal class Html2TxtAgent : IAgent
	{
		#region IAgent Members

		public string Description
		{
			get { return "HTML to TXT converter"; }
		}

		public string From
		{
			get { return "html"; }
		}

		public string To
		{
			get { return "txt"; }
		}

        public int Weight
        {
            get { return 1; }
        }

		public Converters.IConverter Create()
		{
			return new Converters.Html2Txt();
		}

		#endregion
	}
}
