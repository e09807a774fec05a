/*
 * Reuses RasterConverter's pipeline with an IconProcessor; field initializers run before the base
 * constructor, so this override is ready when the base sets the format.
 */
namespace Zaltenor.SmartFormats.Converters
{
	using System.Drawing.Imaging;
	
	using Zaltenor.Toys;
	
	internal class Ico2Raster : RasterConverter
	{
		private IconProcessor _icoprc = new IconProcessor();
		protected override ImageProcessor ImageProcessor { get { return _icoprc; } }
		
		public Ico2Raster( ImageFormat dest_format ) : base ( dest_format ) 
		{
		}
	}
}
