/*
 * Adds barcode text and type, kept as a string, to the shared signature metadata under keys TX and
 * BT.
 */
using Newtonsoft.Json;

namespace GalnoRas.Signature.Domain.Signatures.MetaInfo
{
    internal class BarcodeSignatureMetaInfo : SignatureMetaInfo
    {
        #region Properties

        [JsonProperty("TX")] public string Text { get; set; }

        [JsonProperty("BT")] public string BarcodeType { get; set; }

        #endregion
    }
}
