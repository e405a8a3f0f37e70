/*
 * Adds QR-code text and its type, kept as a string, to the shared signature metadata under keys TX
 * and QT.
 */
using Newtonsoft.Json;

namespace GalnoRas.Signature.Domain.Signatures.MetaInfo
{
    internal class QRCodeSignatureMetaInfo : SignatureMetaInfo
    {
        #region Properties

        [JsonProperty("TX")]
        public string Text { get; set; }

        [JsonProperty("QT")]
        public string QRCodeType { get; set; }

        #endregion
    }
}
