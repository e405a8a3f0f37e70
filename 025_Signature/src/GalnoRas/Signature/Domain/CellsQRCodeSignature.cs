/*
 * Derives from QRCodeSignature without adding state or logic; its constructors forward either a QR
 * code type and text or, for internal callers, a BarCodeReader result and search options to the
 * base.
 */
using Aspose.BarCode.BarCodeRecognition;
using Aspose.BarCode.Generation;
using GalnoRas.Signature.Options;

using System.Drawing.Imaging;

namespace GalnoRas.Signature.Domain
{
    public class CellsQRCodeSignature : QRCodeSignature
    {
        #region Constructors and Destructors

        public CellsQRCodeSignature()
        {
        }

        public CellsQRCodeSignature(QRCodeType encodeType, string text)
            : base(encodeType, text)
        {
        }

        internal CellsQRCodeSignature(BarCodeReader result, SearchOptions options)
            : base(result, options)
        {

        }

        #endregion

    }
}
