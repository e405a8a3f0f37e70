using GalnoRas.Signature.Options;
using Aspose.BarCode.BarCodeRecognition;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Barcode signature in Presentation documents
    /// </summary>
    public class SlidesBarcodeSignature : BarcodeSignature
    {
        #region Constructors

        /// <summary>
        /// Initializes SlidesBarcodeSignature object.
        /// </summary>
        public SlidesBarcodeSignature(): 
            base()
        { }

        /// <summary>
        /// Initializes SlidesBarcodeSignature object with specified type and text.
        /// </summary>
        /// <param name="encodeType">Barcode type. <see cref="T:GalnoRas.Signature.Domain.BarcodeType" /> </param>
        /// <param name="text">Barcode text.</param>
        public SlidesBarcodeSignature(BarcodeType encodeType, string text) :
            base(encodeType, text)
        { }
        #endregion

        #region Internal implementation

        /// <summary>
        /// Used when a barcode is read back from a presentation. The reader and options go
        /// unchanged to the base class.
        /// </summary>
        internal SlidesBarcodeSignature(BarCodeReader reader, SearchOptions options)
            :base(reader, options)
        { }
        #endregion
    }

}
