/*
 * Maps Format.Highlight to Format.FormatMail at weight 1. Its converter turns plain text into an
 * HTML fragment of a mail page, and each Create call builds a new Highlight2FormatMail.
 */
using Zaltenor.SmartFormats.Constants.Converters;

namespace Zaltenor.SmartFormats.Agents
{
	internal class Highlight2FormatMailAgent : IAgent
	{
		#region IAgent Members

		public string Description
		{
			get { return "Plain text to an HTML fragment of a mail page"; }
		}

		public string From
		{
			get { return Format.Highlight; }
		}

		public string To
		{
			get { return Format.FormatMail; }
		}

        public int Weight
        {
            get { return 1; }
        }

		public Converters.IConverter Create()
		{
			return new Converters.Highlight2FormatMail();
		}

		#endregion
	}
}
