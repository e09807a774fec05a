namespace Zaltenor.SmartFormats.Converters
{
	using System.Drawing;
	
	using Zaltenor.Toys;
	
	using Winnovative.PdfCreator;
	
	class Txt2Pdf : PDFConverter
	{
		public Txt2Pdf() : base() {}
        
		/// <summary>
		/// Lays out the whole text in a 10 pt monospace font, starting 10 points down on the last
		/// page; the library flows overflow onto new pages.
		/// </summary>
		protected override void AddContent( IConvData data, ref Document document )
		{
			System.IO.StreamReader reader = null;
			if(((data.Status & ConvDataState.Stream)!=0))
			{
				// True enables byte-order-mark detection, so UTF-16 and UTF-8 with BOM are decoded
				// correctly.
				reader = new System.IO.StreamReader(data.Stream,true);
			}
			else
			{
				reader = new System.IO.StreamReader(data.FileName,true);
			}

			using(reader)
			{
				Font font = new Font(FontFamily.GenericMonospace, 10, GraphicsUnit.Point);
				float y = 10;
				string text = reader.ReadToEnd();

				// Create the PDF font from the GDI+ font
				PdfFont pdfFont = document.AddFont(font);

				// start the horizontal position of the new text placeholder 
				// from the left border of document 
				float x = 57.6F;

				// when the text is empty render the EOL character in the text element 
				// so the text element will have the correct height 
				TextElement textElement;
				if ( string.IsNullOrEmpty(text) )
				{
					textElement = new TextElement(x, y, "\n", pdfFont);
				}
				else
				{
					textElement = new TextElement(x, y, text, pdfFont);
				}
				
				// add the element to the last document page 
				AddElementResult result = document.Pages[document.Pages.Count - 1].AddElement(textElement);

				// set the Y coordinate of the next element to be rendered to 
				// the bottom of last added element  
				
				y = result.EndPageBounds.Bottom + 10;
				// Redundant with the using block, which disposes the reader anyway; the y value
				// computed above is never used again.
				reader.Close();
			}
		}
	}
}
