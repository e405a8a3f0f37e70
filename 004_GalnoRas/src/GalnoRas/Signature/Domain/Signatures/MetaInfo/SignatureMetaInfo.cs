using Newtonsoft.Json;
using System;

namespace GalnoRas.Signature.Domain.Signatures.MetaInfo
{
    /// <summary>
    /// Signature placement record stored as JSON under the two-letter keys given in its
    /// JsonProperty attributes. Those keys are the stored format, so changing one stops earlier
    /// stored records from reading that value back.
    /// </summary>
    internal class SignatureMetaInfo
    {
        /// <summary>
        /// Both timestamps are set to the current UTC time. No matcher is set here, and smiD is
        /// written only by the other constructor, so an instance built this way never matches or
        /// creates a signature.
        /// </summary>
        public SignatureMetaInfo()
        {
            this.TypeName = String.Empty;
            this.SignatureType = SignatureType.Unknown;
            // CreatedOn and ModifiedOn read the clock separately, so they may differ by a few
            // ticks.
            this.CreatedOn = DateTime.UtcNow;
            this.ModifiedOn = DateTime.UtcNow;
            this.Deleted = false;
            this.smiD = default;
        }

        /// <summary>
        /// This constructor does not chain to the parameterless one, so CreatedOn and ModifiedOn
        /// stay at DateTime.MinValue until set, and GUID stays null.
        /// </summary>
        public SignatureMetaInfo(SignatureType signatureType, string typeName,
            SignatureMatcher metaInfoData)
        {
            this.TypeName = typeName;
            this.SignatureType = signatureType;
            this.smiD = metaInfoData;
        }

        #region Service Base Meta Info Params

        /// <summary>
        /// Gets or sets the action identifier.
        /// </summary>
        /// <value>
        /// The action identifier.
        /// </value>
        [JsonProperty("AI")]
        public int ActionId { get; set; }

        /// <summary>
        /// Gets or sets the number.
        /// </summary>
        /// <value>
        /// The number.
        /// </value>
        [JsonProperty("NM")]
        public int Number { get; set; }

        /// <summary>
        /// Gets or sets the name of the type.
        /// </summary>
        /// <value>
        /// The name of the type.
        /// </value>
        [JsonProperty("TN")]
        public string TypeName { get; set; }

        /// <summary>
        /// Gets or sets the type of the signature.
        /// </summary>
        /// <value>
        /// The type of the signature.
        /// </value>
        [JsonProperty("ST")]
        public SignatureType SignatureType { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>
        /// The unique identifier.
        /// </value>
        [JsonProperty("ID")]
        public string GUID { get; set; }
        #endregion

        #region Service Common Meta Info Params

        /// <summary>
        /// Gets or sets the page number.
        /// </summary>
        /// <value>
        /// The page number.
        /// </value>
        [JsonProperty("PN")]
        public int PageNumber { get; set; }

        /// <summary>
        /// Gets or sets the left.
        /// </summary>
        /// <value>
        /// The left.
        /// </value>
        [JsonProperty("LT")]
        public int Left { get; set; }

        /// <summary>
        /// Gets or sets the top.
        /// </summary>
        /// <value>
        /// The top.
        /// </value>
        [JsonProperty("TP")]
        public int Top { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        [JsonProperty("WD")]
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        [JsonProperty("HT")]
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets whether this is signature.
        /// </summary>
        /// <value>
        /// Is this is signature.
        /// </value>
        [JsonProperty("IS")]
        public bool IsSignature { get; set; }

        /// <summary>
        /// Gets or sets the row.
        /// </summary>
        /// <value>
        /// The row.
        /// </value>
        [JsonProperty("RW")]
        public int Row { get; set; }

        /// <summary>
        /// Gets or sets the col.
        /// </summary>
        /// <value>
        /// The col.
        /// </value>
        [JsonProperty("CL")]
        public int Col { get; set; }

        /// <summary>
        /// Gets or sets the rotation.
        /// </summary>
        /// <value>
        /// The rotation.
        /// </value>
        [JsonProperty("RT")]
        public double Rotation { get; set; }

        /// <summary>
        /// Gets or sets the created on.
        /// </summary>
        /// <value>
        /// The created on.
        /// </value>
        [JsonProperty("CR")]
        public DateTime CreatedOn { get; set; }

        /// <summary>
        /// Gets or sets the modified on.
        /// </summary>
        /// <value>
        /// The modified on.
        /// </value>
        [JsonProperty("MD")]
        public DateTime ModifiedOn { get; set; }

        /// <summary>
        /// Gets or sets the meta info signature is deleted.
        /// </summary>
        /// <value>
        /// The value <c>true</c> if the signature is deleted from the document. 
        /// The value <c>false</c> if the signature is in the document.
        /// </value>
        [JsonProperty("DL")]
        public bool Deleted { get; set; }

        #endregion

        /// <summary>
        /// Gets or sets the value indicating whether the meta information object is binded.
        /// </summary>
        /// <value>
        /// True if the object is binded with signature object; otherwise, false.
        /// </value>
        internal bool Binded { get; set; }

        /// <summary>
        /// It is private and has no JsonProperty, so Json.NET neither writes nor reads it. A record
        /// read back from JSON has no matcher.
        /// </summary>
        private SignatureMatcher smiD { get; set; }

        /// <summary>
        /// Returns false rather than throwing when no matcher is attached. Otherwise this record is
        /// passed to the matcher as the first argument.
        /// </summary>
        internal bool MatchesSignature(BaseSignature signature)
        {
            if (smiD == default)
            {
                return false;
            }
            return smiD.MatchesSignature(this, signature);
        }

        /// <summary>
        /// Returns null when no matcher is attached, so callers must handle a null result.
        /// </summary>
        internal BaseSignature CreateSignature()
        {
            if (smiD == default)
            {
                return null;
            }
            return smiD.CreateSignature(this);
        }

    }
}
