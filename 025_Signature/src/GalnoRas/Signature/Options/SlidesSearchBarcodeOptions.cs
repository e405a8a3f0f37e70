using GalnoRas.Signature.Domain;
using System;

#region SlidesSearchBarcodeOptions
#if REALENVIRONMENT

using Aspose.Slides;

#endif
#endregion

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Class SlidesSearchBarcodeOptions
    /// </summary>
    public class SlidesSearchBarcodeOptions : SearchBarcodeOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesSearchBarcodeOptions"/> class.
        /// </summary>
        public SlidesSearchBarcodeOptions()
        {
            DocumentPageNumber = 1; //by default
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesSearchBarcodeOptions"/> class.
        /// </summary>
        /// <param name="encodeType">Type of the encode.</param>
        public SlidesSearchBarcodeOptions(BarcodeType encodeType)
            : base(encodeType)
        {
            DocumentPageNumber = 1; //by default
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesSearchBarcodeOptions"/> class.
        /// </summary>
        /// <param name="encodeType">Type of the encode.</param>
        /// <param name="text">The barcode text content.</param>
        public SlidesSearchBarcodeOptions(BarcodeType encodeType, string text)
            : base(encodeType, text)
        {
            DocumentPageNumber = 1; //by default
        }
    }
}
