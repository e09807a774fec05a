/*
 * Advertises an EMF-to-WMF conversion from "emf" to "wmf", with a description that warns of
 * possible data loss; each Create call returns a new Emf2Wmf converter.
 */
using Zaltenor.SmartFormats.Constants.Converters;

namespace Zaltenor.SmartFormats.Agents
{
	internal class Emf2WmfAgent : IAgent
	{
		#region IAgent Members

		public string Description
		{
			get { return "EMF to WMF converter (Enhanced Metafile to Windows Metafile). Beware! The WMF format is a subset of EMF format so you may lose some information when doing the conversion."; }
		}

		public string From
		{
			get { return "emf"; }
		}

		public string To
		{
			get { return "wmf"; }
		}

        public int Weight
        {
            // Weight 0, the lowest value among the agents.
            get { return 0; }
        }

		public Converters.IConverter Create()
		{
			return new Converters.Emf2Wmf();
		}

		#endregion
	}
}
