using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Types
{
    /// <summary>
    /// Cdrgradient
    /// </summary>
    [JsonObjectAttribute(MemberSerialization.OptIn)]
    public class CdrGradient
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CdrGradient" /> class.
        /// </summary>
        [JsonConstructor]
        public CdrGradient()
        {
            // Stops starts as an empty list so callers can add to it without a null check. By
            // default Newtonsoft fills this existing list on deserialization, but an explicit null
            // in the JSON replaces it.
            Stops = new List<CdrGradientStop>();
        }

        /// <summary>
        /// Gets or sets Gradienttype
        /// </summary>
        [JsonProperty]
        public int Type { get; set; }
        /// <summary>
        /// Gets or sets mode
        /// </summary>
        [JsonProperty]
        public int Mode { get; set; }
        /// <summary>
        /// Gets or sets angle
        /// </summary>
        [JsonProperty]
        public double Angle { get; set; }

        [JsonProperty]
        public double MidPoint { get; set; }
        /// <summary>
        /// Gets or sets offset
        /// </summary>
        [JsonProperty]
        public int EdgeOffset { get; set; }

        [JsonProperty]
        public int CenterXOffset { get; set; }

        [JsonProperty]
        public int CenterYOffset { get; set; }
        /// <summary>
        /// Gets or sets stops
        /// </summary>
        [JsonProperty]
        public List<CdrGradientStop> Stops { get; set; }
    }
}
