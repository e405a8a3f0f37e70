/*
 * Adds a form field's name, text and FormFieldType to the shared signature metadata under keys FN,
 * TX and FT.
 */
using Newtonsoft.Json;

namespace GalnoRas.Signature.Domain.Signatures.MetaInfo
{
    internal class FormFieldSignatureMetaInfo : SignatureMetaInfo
    {
        #region Properties

        [JsonProperty("FN")]
        public string Name { get; set; }

        [JsonProperty("TX")]
        public string Text { get; set; }

        [JsonProperty("FT")]
        public FormFieldType Type { get; set; }

        #endregion
    }
}
