/*
 * Describes the WMF-to-EMF conversion through the IAgent members: source "wmf", target "emf",
 * weight 0, and Create supplies a Wmf2Emf converter.
 */
using Zaltenor.SmartFormats.Constants.Converters;

namespace Zaltenor.SmartFormats.Agents
{
	internal class Wmf2EmfAgent : IAgent
	{
		#region IAgent Members

		public string Description
		{
			get { return "WMF to EMF converter (Windows Metafile to Enhanced Metafile)."; }
		}

		public string From
		{
			get { return "wmf"; }
		}

		public string To
		{
			get { return "emf"; }
		}

        public int Weight
        {
            // Weight 0, the lowest value among the agents.
            get { return 0; }
        }

		public Converters.IConverter Create()
		{
			// Each call builds a new Wmf2Emf instead of reusing one.
			return new Converters.Wmf2Emf();
		}

		#endregion
	}
}
