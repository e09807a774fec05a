using Zaltenor.SmartFormats.Constants.Converters;

namespace Zaltenor.SmartFormats.Agents
{
	/// <summary>
	/// Puts a raster picture of the format given at construction into a PDF.
	/// </summary>
	internal class Image2PdfAgent : IAgent
	{
		private string _from;

		internal Image2PdfAgent(string from)
		{
			_from = from;
		}

		#region IAgent Members

		public string Description
		{
			get { return _from.ToUpper() + " to PDF converter (Adobe Portable Document Format)"; }
		}

		public string From
		{
			get { return _from; }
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
			return new Converters.Image2Pdf();
		}

		#endregion
	}
}
