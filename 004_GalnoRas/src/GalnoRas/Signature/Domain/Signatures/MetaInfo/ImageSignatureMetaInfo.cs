/*
 * Adds an image's integer size and string format to the shared signature metadata under keys SZ
 * and FM.
 */
using Newtonsoft.Json;

namespace GalnoRas.Signature.Domain.Signatures.MetaInfo
{
    internal class ImageSignatureMetaInfo : SignatureMetaInfo
    {
        #region Properties

        [JsonProperty("SZ")] public int Size { get; set; }

        [JsonProperty("FM")] public string Format { get; set; }

        #endregion
    }
}
