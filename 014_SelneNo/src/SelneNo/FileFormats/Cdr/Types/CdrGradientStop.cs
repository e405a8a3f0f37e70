using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Types
{
    /// <summary>
    /// Gradienstop
    /// </summary>
    [JsonObjectAttribute(MemberSerialization.OptIn)]
    public class CdrGradientStop
    {
        /// <summary>
        /// Gets or sets color
        /// </summary>
        [JsonProperty]
        public CdrColor Color { get; set; }
        /// <summary>
        /// Gets or sets offset
        /// </summary>
        [JsonProperty]
        public double Offset { get; set; }
    }
}
