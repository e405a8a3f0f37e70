using GalnoRas.Signature.Options;
using ZenbeMex;
using ZenbeMex.Tables;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;
using Aspose.BarCode.BarCodeRecognition;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// QRCode signature in Word Processing documents
    /// </summary>
    public class WordsQRCodeSignature : QRCodeSignature
    {
        #region Constructors

        /// <summary>
        /// Initializes WordsQRCodeSignature object.
        /// </summary>
        public WordsQRCodeSignature()
            : base()
        { }

        /// <summary>
        /// Initializes WordsQRCodeSignature object with specified type and text.
        /// </summary>
        /// <param name="encodeType">QRCode type. <see cref="T:GalnoRas.Signature.Domain.QRCodeType" /> </param>
        /// <param name="text">QRCode text.</param>
        public WordsQRCodeSignature(QRCodeType encodeType, string text)
            : base(encodeType, text)
        { }

        #endregion
        #region Internal implementation

        /// <summary>
        /// Used when a QR code is read back from a Word document. Any decryption set in the options
        /// is applied by the base class.
        /// </summary>
        internal WordsQRCodeSignature(BarCodeReader reader, SearchOptions options)
            : base(reader, options)
        { }
        #endregion
    }
}
