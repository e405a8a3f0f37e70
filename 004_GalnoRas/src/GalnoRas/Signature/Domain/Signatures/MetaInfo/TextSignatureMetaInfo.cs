using Newtonsoft.Json;

namespace GalnoRas.Signature.Domain.Signatures.MetaInfo
{
    /// <summary>
    /// Text signature information.
    /// </summary>
    internal class TextSignatureMetaInfo : SignatureMetaInfo
    {
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        [JsonProperty("TX")]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the signature text implementation.
        /// </summary>
        /// <value>
        /// The signature text implementation.
        /// </value>
        [JsonProperty("SI")]
        public TextSignatureImplementation SignatureImplementation { get; set; }

        /// <summary>
        /// Gets or sets the value indicating whether the signature is native.
        /// </summary>
        /// <value>
        /// <c>true</c> if the signature is native; otherwise, <c>false</c>.
        /// </value>
        [JsonProperty("NA")]
        public bool Native { get; set; }
    }
}
