using GalnoRas.Signature.Options;
using Aspose.BarCode.BarCodeRecognition;


namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// QRCode signature in PDF document. Specifying position in document or usage other signature types are not supported.
    /// </summary>
    public class PdfQRCodeSignature : QRCodeSignature
    {
        /// <summary>
        /// The base constructor sets the QR encode type and an empty text.
        /// </summary>
        public PdfQRCodeSignature()
            : base()
        { }

        /// <summary>
        /// Initializes PdfQRCodeSignature object with specified type and text.
        /// </summary>
        /// <param name="encodeType">QRCode type. <see cref="T:GalnoRas.Signature.Domain.QRCodeType" /> </param>
        /// <param name="text">QRCode text.</param>
        public PdfQRCodeSignature(QRCodeType encodeType, string text)
            : base(encodeType, text)
        { }

        /// <summary>
        /// Used when a QR code is read back from a PDF. Any decryption set in the options is
        /// applied by the base class.
        /// </summary>
        internal PdfQRCodeSignature(BarCodeReader reader, SearchOptions options)
            : base(reader, options)
        { }
    }
}
