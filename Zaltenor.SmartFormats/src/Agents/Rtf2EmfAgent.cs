/*
 * Advertises an RTF-to-EMF conversion from "rtf" to "emf" with weight 1; each Create call returns
 * a new Rtf2Emf converter.
 */
using Zaltenor.SmartFormats.Constants.Converters;


namespace Zaltenor.SmartFormats.Agents
{
	internal class Rtf2EmfAgent : IAgent
	{
		#region IAgent Members

		public string Description
		{
			get { return "RTF to EMF converter"; }
		}

		public string From
		{
			get { return "rtf"; }
		}

		public string To
		{
			get { return "emf"; }
		}

        public int Weight
        {
            get { return 1; }
        }

		public Converters.IConverter Create()
		{
			return new Converters.Rtf2Emf();
		}

		#endregion
	}
}
