using GalnoRas.Signature.Options;
using Aspose.BarCode.BarCodeRecognition;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// QRCode signature in Presentation documents
    /// </summary>
    public class SlidesQRCodeSignature : QRCodeSignature
    {

        #region Constructors

        /// <summary>
        /// Initializes SlidesQRCodeSignature object.
        /// </summary>
        public SlidesQRCodeSignature():
            base()
        { }

        /// <summary>
        /// Initializes SlidesQRCodeSignature object with specified type and text.
        /// </summary>
        /// <param name="encodeType">QRCode type. <see cref="T:GalnoRas.Signature.Domain.QRCodeType" /> </param>
        /// <param name="text">QRCode text.</param>
        public SlidesQRCodeSignature(QRCodeType encodeType, string text) :
            base(encodeType, text)
        { }
        #endregion
        #region Internal implementation

        /// <summary>
        /// Used when a QR code is read back from a presentation. Any decryption set in the options
        /// is applied by the base class.
        /// </summary>
        internal SlidesQRCodeSignature(BarCodeReader reader, SearchOptions options)
            : base(reader, options)
        { }
        #endregion
    }
}
