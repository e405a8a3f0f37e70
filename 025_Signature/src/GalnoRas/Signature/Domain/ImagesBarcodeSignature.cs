using Aspose.BarCode.BarCodeRecognition;
using GalnoRas.Signature.Config;
using GalnoRas.Signature.Options;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Barcode signature for images
    /// </summary>
    public class ImagesBarcodeSignature : BarcodeSignature
    {
        #region	Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesBarcodeSignature" /> class.
        /// </summary>
        public ImagesBarcodeSignature()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesBarcodeSignature"/> class.
        /// </summary>
        /// <param name="encodeType">Barcode encode type.</param>
        /// <param name="text">Barcode text recognized by OCR.</param>
        public ImagesBarcodeSignature(BarcodeType encodeType, string text)
            : base(encodeType, text)
        {
        }

        /// <summary> 
        /// Constructor for barcode signature recognition. 
        /// </summary>
        /// <param name="reader">barcode reader</param>
        /// <param name="options">search options</param>
        internal ImagesBarcodeSignature(BarCodeReader reader, SearchOptions options)
            : base(reader, options)
        {
        }
        #endregion
    }
}
