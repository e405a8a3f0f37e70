using GalnoRas.Signature.Options;
using Aspose.BarCode.BarCodeRecognition;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Barcode signature in PDF document. Specifying position in document or usage other signature types are not supported.
    /// </summary>
    public class PdfBarcodeSignature : BarcodeSignature
    {
        /// <summary>
        /// Type and text defaults come from BarcodeSignature.
        /// </summary>
        public PdfBarcodeSignature()
            : base()
        { }

        /// <summary>
        /// Initializes PdfBarcodeSignature object with specified type and text.
        /// </summary>
        /// <param name="encodeType">Barcode type. <see cref="T:GalnoRas.Signature.Domain.BarcodeType" /> </param>
        /// <param name="text">Barcode text.</param>
        public PdfBarcodeSignature(BarcodeType encodeType, string text)
            : base(encodeType, text)
        { }

        /// <summary>
        /// Used when a barcode is read back from a PDF. The reader and options go unchanged to the
        /// base class, which does the decoding.
        /// </summary>
        internal PdfBarcodeSignature(BarCodeReader reader, SearchOptions options)
            : base(reader, options)
        { }
    }
}
