using SelneNo.FileFormats.Cdr.Const;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Types
{
    /// <summary>
    /// Cdr Color
    /// </summary>
    [JsonObjectAttribute(MemberSerialization.OptIn)]
    public class CdrColor
    {
        /// <summary>
        /// Gets or sets color model
        /// </summary>
        [JsonProperty]
        public CdrColorModel ColorModel { get; set; }
        /// <summary>
        /// Gets or sets colorvalue
        /// </summary>
        [JsonProperty]
        public int ColorValue { get; set; }
        /// <summary>
        /// This is stored separately from ColorValue, and nothing here keeps the two consistent.
        /// </summary>
        [JsonProperty]
        public int RgbColorValue { get; set; }
        /// <summary>
        /// Being a byte, opacity is limited to 0–255.
        /// </summary>
        [JsonProperty]
        public byte Opacity { get; set; }
    }
}
