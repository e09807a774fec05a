/*
 * Reuses RasterConverter's pipeline with a MetafileProcessor; field initializers run before the
 * base constructor, so this override is ready when the base sets the format.
 */
namespace Zaltenor.SmartFormats.Converters
{
	using System.Drawing.Imaging;
	
	using Zaltenor.Toys;
	
	internal class Emf2Raster : RasterConverter
	{
		private MetafileProcessor _metaprc = new MetafileProcessor();
		protected override ImageProcessor ImageProcessor { get { return _metaprc; } }
		
		public Emf2Raster( ImageFormat dest_format ) : base( dest_format ) 
		{
		}
	}
}
