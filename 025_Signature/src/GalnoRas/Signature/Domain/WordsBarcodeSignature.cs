using GalnoRas.Signature.Options;
using ZenbeMex;
using ZenbeMex.Tables;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;
using Aspose.BarCode.BarCodeRecognition;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Barcode signature in Word Processing documents
    /// </summary>
    public class WordsBarcodeSignature : BarcodeSignature
    {
        #region Constructors

        /// <summary>
        /// Initializes WordsBarcodeSignature object.
        /// </summary>
        public WordsBarcodeSignature(): 
            base()
        { }

        /// <summary>
        /// Initializes WordsBarcodeSignature object with specified type and text.
        /// </summary>
        /// <param name="encodeType">Barcode type. <see cref="T:GalnoRas.Signature.Domain.BarcodeType" /> </param>
        /// <param name="text">Barcode text.</param>
        public WordsBarcodeSignature(BarcodeType encodeType, string text):
            base(encodeType, text)
        { }

        #endregion
        #region Internal implementation

        /// <summary>
        /// Used when a barcode is read back from a Word document. The reader and options go
        /// unchanged to the base class.
        /// </summary>
        internal WordsBarcodeSignature(BarCodeReader reader, SearchOptions options)
            :base(reader, options)
        { }
        #endregion
    }
}
