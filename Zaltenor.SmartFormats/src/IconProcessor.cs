namespace Zaltenor.SmartFormats
{
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;

    /// <summary>
    /// Процессор для какртинок ICO
    /// </summary>
    internal class IconProcessor : ImageProcessor
    {
        #region Overrides

        public override void Load(IConvData data)
        {
            Icon img = null;

            if ((data.Status & ConvDataState.Stream) != 0)
            {
                img = new Icon(data.Stream);
            }
            else
            {
                img = new Icon(data.FileName);
            }

            // The bitmap is a separate copy, so it stays valid after the icon is disposed at the
            // end of this block.
            using (img)
            {
                // never call dispose on this object, because
                // it will be done by outer block
                Bitmap tmp = img.ToBitmap();

                // original icon disposed here
                this.Image = tmp;
            }
        }

        #endregion Overrides
    }
}
