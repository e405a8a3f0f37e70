/*
 * Options for verifying QR-code signatures in spreadsheet documents. Each constructor sets Text
 * directly rather than passing it to a base constructor.
 */
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    public class CellsVerifyQRCodeOptions : VerifyQRCodeOptions
    {
        public CellsVerifyQRCodeOptions()
        {
            Text = string.Empty;
        }

        public CellsVerifyQRCodeOptions(string text)
        {
            Text = text;
        }

        public CellsVerifyQRCodeOptions(string text, QRCodeType encodeType)
        {
            Text = text;
            // Only this constructor sets EncodeType; the other two leave it untouched.
            EncodeType = encodeType;
        }
    }
}
