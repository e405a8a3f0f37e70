/*
 * Options for verifying barcode signatures in spreadsheet documents. Each constructor sets Text
 * directly rather than passing it to a base constructor.
 */
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    public class CellsVerifyBarcodeOptions : VerifyBarcodeOptions
    {
        public CellsVerifyBarcodeOptions()
        {
            Text = string.Empty;
        }

        public CellsVerifyBarcodeOptions(string text)
        {
            Text = text;
        }

        public CellsVerifyBarcodeOptions(string text, BarcodeType encodeType)
        {
            Text = text;
            // Only this constructor sets EncodeType; the other two leave it untouched.
            EncodeType = encodeType;
        }
    }
}
