/*
 * Barcode signature subclass that adds no behaviour of its own: each constructor passes straight
 * to BarcodeSignature, either with a barcode type and text or, for internal callers, with a
 * BarCodeReader result and search options.
 */
namespace GalnoRas.Signature.Domain
{
    using Aspose.BarCode.BarCodeRecognition;
    using Aspose.BarCode.Generation;
    using Aspose.Cells;
    using GalnoRas.Signature.Options;
    using System.Drawing.Imaging;

    public class CellsBarcodeSignature : BarcodeSignature
    {
        #region Constructors and Destructors

        public CellsBarcodeSignature()
        {
        }

        public CellsBarcodeSignature(BarcodeType encodeType, string text)
            : base(encodeType, text)
        {
        }

        internal CellsBarcodeSignature(BarCodeReader result, SearchOptions options)
            : base(result, options)
        {

        }

        #endregion
    }
}
