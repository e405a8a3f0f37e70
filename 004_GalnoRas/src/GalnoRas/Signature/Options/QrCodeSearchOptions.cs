/*
 * Collects the settings for a QR code search and turns them into a SignatureSearchParameters
 * object through BuildCriteria, which also carries the options object, a page loader and the
 * encryption. Every constructor fixes the signature type to QrCode and starts at page 1 with empty
 * text and content return turned off. The encode type is optional and only narrows which decode
 * types are searched.
 */
using System.Linq;
using System.Runtime.InteropServices;
using Aspose.BarCode.BarCodeRecognition;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;

namespace GalnoRas.Signature.Options
{
    [ComVisible(false)]
    public class QrCodeSearchOptions : SearchOptions
    {
        public QrCodeSearchOptions() : base(SignatureType.QrCode)
        {
            PageNumber = 1;
            Text = string.Empty;
            EncodeType = null;
            ReturnContent = false;
            ReturnContentType = null;
        }

        public QrCodeSearchOptions(QrCodeType encodeType) : this()
        {
            EncodeType = encodeType;
        }

        public QrCodeSearchOptions(QrCodeType encodeType, string text) : this()
        {
            EncodeType = encodeType;
            Text = text;
        }

        public QrCodeType EncodeType { get; set; }
        public string Text { get; set; }
        public TextMatchType MatchType { get; set; }
        public IDataEncryption DataEncryption { get; set; }
        public bool ReturnContent { get; set; }
        public FileType ReturnContentType { get; set; }
        
        internal SignatureSearchParameters BuildCriteria()
        {
            var result = new SignatureSearchParameters();
            result.SetSignatureType(SignatureType.QrCode);
            result.SetSearchText(Text);
            result.SetDecodeTypes(GetDecodeTypes());
            result.SetTextMatchType(MatchType);
            result.SetSearchOptions(this);
            result.SetLoader(new SearchContext2(GetPageNumbers));
            result.SetEncryption(DataEncryption);

            return result;
        }

        /// <summary>
        /// Example: a null EncodeType makes the ?. chain null, so all decode types from QrCodeTypes
        /// are searched; a type whose GetDecodeType returns null falls back the same way.
        /// </summary>
        internal BaseDecodeType[] GetDecodeTypes() => 
            EncodeType?.GetDecodeType() != null ? new BaseDecodeType[] { EncodeType.GetDecodeType() } : QrCodeTypes.GetDecodeTypes().ToArray();
    }
}
