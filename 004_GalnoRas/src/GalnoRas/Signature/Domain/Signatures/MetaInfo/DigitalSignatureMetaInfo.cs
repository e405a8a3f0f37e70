/*
 * Adds a digital signature's comments, validity flag, signing time and thumbprint to the shared
 * signature metadata, each serialized by Newtonsoft.Json under a two-letter key.
 */
using System;
using Newtonsoft.Json;

namespace GalnoRas.Signature.Domain.Signatures.MetaInfo
{
    internal class DigitalSignatureMetaInfo : SignatureMetaInfo
    {
        #region Properties

        [JsonProperty("CM")] public string Comments { get; set; }
        [JsonProperty("VD")] public bool IsValid { get; set; }
        [JsonProperty("TM")] public DateTime SignTime { get; set; }
        [JsonProperty("TH")] public string Thumbprint { get; set; }

        #endregion
    }
}
