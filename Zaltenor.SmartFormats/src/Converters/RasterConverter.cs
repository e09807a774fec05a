/*
 * Turns input data into an image in a chosen raster format. The constructor gives the processor
 * its output format and takes default properties from Factory, keyed by the format's string.
 * Convert loads the input into the processor, applies the size and quality properties, and saves
 * the result into a new memory stream. Subclasses swap in a different processor by overriding
 * ImageProcessor.
 */
namespace Zaltenor.SmartFormats.Converters
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;

	using Zaltenor.Toys;
	
	internal class RasterConverter : BaseConverter
	{
		private ImageProcessor _imgprc = new ImageProcessor();
		protected virtual ImageProcessor ImageProcessor { get { return _imgprc; } }
		
		public RasterConverter( ImageFormat dest_format ) 
		{
			Initialize( dest_format );
		}

		/// <summary>
		/// Quality is registered only for JPEG. Height and Width start empty, so they fail to parse
		/// and leave the size alone until set.
		/// </summary>
		internal static void FillDefaultProperties( Toys.PropertyStorage properties, ImageFormat dest_format )
		{
			if( ImageFormat.Jpeg == dest_format )
			{
				properties.Add( "Quality", new Toys.Property( 90, Localizer.Desc_Quality ) );
			}

			properties.Add( "Scale", new Toys.Property( 100, Localizer.Desc_Scale ) );
			properties.Add( "LockAspectRatio", new Toys.Property( true, Localizer.Desc_LockAspectRatio ) );
			properties.Add( "Height", new Toys.Property( "", Toys.Property.ValueType.Int, Localizer.Desc_Height ) );
			properties.Add( "Width", new Toys.Property( "", Toys.Property.ValueType.Int, Localizer.Desc_Width ) );
		}
		 
		private void Initialize( ImageFormat dest_format )
		{
			ImageProcessor.ImageFormat = dest_format;
			Properties = Factory.DefaultProperties( dest_format.ToString() );
		}

		public override IConvData Convert( IConvData data )
		{	
			System.IO.MemoryStream output_stream = new System.IO.MemoryStream();
			// Loading must come first, because HandleProperties reads the loaded image's
			// dimensions.
			ImageProcessor.Load( data );
			HandleProperties();
			ImageProcessor.Save( output_stream );

			return ConvData.CreateFromStream( output_stream );
		}

		/// <summary>
		/// Only one sizing mode applies: a dirty, non-empty Scale wins, then a dirty locked aspect
		/// ratio, then explicit Height and Width.
		/// </summary>
		protected void HandleProperties()
		{
			float float_value;
			int int_value;

			//scale
			if(!String.IsNullOrEmpty(Properties["Scale"].Value) &&
				Properties["Scale"].Dirty)
			{
				if(!float.TryParse(Properties["Scale"].Value,out float_value))
				{
					float_value = 100f;
				}
				// An unparsable value, zero, or a value above 1000 falls back to 100, which means
				// no resize; a value of 50 gives Resize(0.5).
				if(float_value == 0f || float_value > 1000f)
				{
					float_value = 100f;
				}
				if(float_value != 100f)
				{
					ImageProcessor.Resize(float_value/100);
				}
			}
			else
			{
				//aspect ratio
				string lock_ratio_val = Properties["LockAspectRatio"].Value;
				if(!String.IsNullOrEmpty( lock_ratio_val ) &&
					lock_ratio_val.ToLower()=="true" &&
					Properties["LockAspectRatio"].Dirty)
				{
					// float.MaxValue until a size is given, so a single side may enlarge the image.
					float scale = float.MaxValue;
					if(int.TryParse(Properties["Height"].Value,out int_value))
					{
						scale = (float)int_value/ImageProcessor.Image.Height;
					}
					// For a 400x200 image with Height 100 and Width 100, the factors are 0.5 and
					// 0.25, and the smaller one gives 100x50, which fits both limits.
					if(int.TryParse(Properties["Width"].Value,out int_value))
					{
						float scalew = (float)int_value/ImageProcessor.Image.Width;
						scale = Math.Min(scale,scalew);
					}
					
					// Skipped when no side parsed or when the factor is exactly 1.
					if(scale!=1f && scale!=float.MaxValue)
					{
						ImageProcessor.Resize(scale);
					}
				}
				else
				{
					//new size
					int orig_width = ImageProcessor.Image.Width;
					int orig_height = ImageProcessor.Image.Height;
					int new_width = orig_width;
					int new_height = orig_height;
					int value;
					// A missing or non-positive value keeps that side's original length, so
					// setting only one side can change the proportions.
					if(int.TryParse(Properties["Height"].Value,out value) && value>0)
					{
						new_height = value;
					}
					if(int.TryParse(Properties["Width"].Value,out value) && value>0)
					{
						new_width = value;
					}

					if(orig_width != new_width || orig_height!=new_height)
					{
						ImageProcessor.Resize(new_width,new_height);
					}
				}
			}
			
			int quality;
			// Applied whenever the value parses, even if it is not dirty.
			if(!String.IsNullOrEmpty(Properties["Quality"].Value) &&
				Int32.TryParse(Properties["Quality"].Value,out quality))
			{
				ImageProcessor.JpegQuality = quality;
			}
		}
	}
}
