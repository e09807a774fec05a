namespace Zaltenor.SmartFormats.Converters
{
    using System.Drawing;
    using System.Drawing.Imaging;

    using Zaltenor.Toys;

    using Winnovative.PdfCreator;
    
    class Image2Pdf : PDFConverter
    {
        public Image2Pdf() : base() { }

        /// <summary>
        /// Adds the source image, whether stream or file, to the last page of the document.
        /// </summary>
        protected override void AddContent(IConvData data, ref Document document)
        {            
            System.Drawing.Image image = null;
            if ((data.Status & ConvDataState.Stream) != 0)
            {
                image = System.Drawing.Image.FromStream(data.Stream);
            }
            else
            {
                image = System.Drawing.Image.FromFile(data.FileName);
            }
            // Pages of a TIFF and frames of an animated GIF lie on the image's own dimension.
            int framesCount = image.GetFrameCount(new System.Drawing.Imaging.FrameDimension(image.FrameDimensionsList[0]));

            // Multi-page images such as TIFF or animated GIF need the multi-frame renderer;
            // otherwise only the first frame would be placed.
            if (framesCount > 1)
            {
                this.AddMultipageContent(image, ref document);
            }
            else
            {
                this.AddImage(image, ref document);
            }
        }
        private void  AddMultipageContent(System.Drawing.Image image, ref Document document)
        {
            // Left margin in points; the image starts at the top of the page.
            float x = 57.6F;

            // create the image element
            ImageElement imageElement = new ImageElement(x, 0F, image);

            // set the RenderMultiFrame property to true to have the elements 
            // renderers for animated GIF image to add entire animated image 
            // (with all frames) to document when the image element is     
            // added to document
            imageElement.RenderMultiFrame = true;

            // add the element to the last document page
            document.Pages[document.Pages.Count - 1].AddElement(imageElement);
        }
        private void AddImage(System.Drawing.Image image, ref Document document)
        {
            float x = 57.6F;

            // create the image element
            ImageElement imageElement = new ImageElement(x, 0F, image);

            // add the element to the last document page
            document.Pages[document.Pages.Count - 1].AddElement(imageElement);
        }
    }
}
