using Aspose.BarCode;
using Aspose.BarCode.BarCodeRecognition;
using GalnoRas.Signature.Config;
using System.Xml.Serialization;
using GalnoRas.Signature.Options;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// QR code signature for Images
    /// </summary>
    public class ImagesQRCodeSignature : QRCodeSignature
    {
        #region	Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesQRCodeSignature" /> class.
        /// </summary>
        public ImagesQRCodeSignature()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesQRCodeSignature"/> class.
        /// </summary>
        /// <param name="encodeType">Barcode encode type.</param>
        /// <param name="text">Barcode text recognized by OCR.</param>
        public ImagesQRCodeSignature(QRCodeType encodeType, string text)
            : base(encodeType, text)
        {
        }

        /// <summary> 
        /// Constructor for barcode signature recognition. 
        /// </summary>
        /// <param name="reader">barcode reader</param>
        /// <param name="options">search options</param>
        internal ImagesQRCodeSignature(BarCodeReader reader, SearchOptions options)
            : base(reader, options)
        {
        }
        #endregion
    }
}
