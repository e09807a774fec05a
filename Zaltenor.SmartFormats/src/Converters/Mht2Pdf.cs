/*
 * Declares an MHT-to-PDF converter whose Convert returns null for any input.
 */
using System;
using Zaltenor.SmartFormats.Constants.Converters;
using Zaltenor.Toys;

namespace Zaltenor.SmartFormats.Converters
{
    internal class Mht2Pdf : BaseConverter
    {
        public override IConvData Convert(IConvData data)
        {
            return null;
        }
    }
}
