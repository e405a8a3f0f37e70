using Newtonsoft.Json;
using GalnoRas.Watermark.Watermarks.Results;

namespace GalnoRas.Watermark.Internal.MetaInfo
{
    /// <summary>
    /// Persisted metadata for a single watermark. The JSON keys are short codes set by
    /// JsonProperty, so renaming a property leaves stored data readable, but changing a key breaks
    /// it. Binded is internal and has no JsonProperty, so Newtonsoft.Json does not write it by
    /// default and it always reads back as false.
    /// </summary>
    internal class WatermarkMetaInfo
    {
        /// <summary>
        /// Defaults for a new watermark. Both timestamps are UTC.
        /// </summary>
        public WatermarkMetaInfo()
        {
            // An empty string rather than null, so the "TN" key is never written as null for a
            // default-built instance.
            TypeName = string.Empty;
            // CreatedOn and ModifiedOn each read the clock separately, so they can differ by a few
            // ticks.
            CreatedOn = System.DateTime.UtcNow;
            ModifiedOn = System.DateTime.UtcNow;
            // This already matches the bool default and is kept only to be explicit.
            Deleted = false;
        }

        /// <summary>
        /// This constructor does not chain to the parameterless one. CreatedOn and ModifiedOn stay
        /// at default(DateTime), and TypeName may be null, unless the caller sets them.
        /// </summary>
        public WatermarkMetaInfo(WatermarkType signatureType, string typeName)
        {
            TypeName = typeName;
            WatermarkType = signatureType;
        }

        /// <summary>
        /// Identifier in document model
        /// </summary>
        [JsonProperty("AI")]
        public int ActionId { get; set; }

        /// <summary>
        /// Gets/sets the name of the implementation class
        /// </summary>
        [JsonProperty("TN")]
        public string TypeName { get; set; }

        /// <summary>
        /// Gets/sets watermark type
        /// </summary>
        [JsonProperty("WT")]
        public WatermarkType WatermarkType { get; set; }

        /// <summary>
        /// Gets/sets the watermark implementation: embedded to the document or linked
        /// </summary>
        [JsonProperty("WI")]
        public WatermarkAlignment WatermarkImplementation { get; set; }

        /// <summary>
        /// Gets/sets embedded to file watermark position
        /// </summary>
        [JsonProperty("WP")]
        public WatermarkPosition WatermarkPosition { get; set; }

        /// <summary>
        /// Gets/sets custom cunique ID of watermark
        /// </summary>
        [JsonProperty("ID")]
        public string GUID { get; set; }

        /// <summary>
        /// Gets/sets page number of the watermark
        /// </summary>
        [JsonProperty("PN")]
        public int? PageNumber { get; set; }

        #region Position
        /// <summary>
        /// Gets/sets x-coordinate in pixels relative to the left border of containing layout
        /// </summary>
        [JsonProperty("X")]
        public int X { get; set; }

        /// <summary>
        /// Gets/sets y-coordinate in pixels relative to the upper border of containing layout
        /// </summary>
        [JsonProperty("Y")]
        public int Y { get; set; }

        /// <summary>
        /// Gets/sets the width (in pixels/points) of box containing the watermark/shape
        /// </summary>
        [JsonProperty("WD")]
        public int Width { get; set; }

        /// <summary>
        /// Gets/sets the height (in pixels/points) of box containing the watermark/shape
        /// </summary>
        [JsonProperty("HT")]
        public int Height { get; set; }
        #endregion

        #region Settings
        /// <summary>
        /// Gets/sets rotation in radians
        /// </summary>
        [JsonProperty("RT")]
        public double Rotation { get; set; }
        #endregion

        #region Information
        /// <summary>
        /// Gets/sets date when watermark was created
        /// </summary>
        [JsonProperty("CR")]
        public System.DateTime CreatedOn { get; set; }

        /// <summary>
        /// Gets/sets date when watermark was last modified
        /// </summary>
        [JsonProperty("MD")]
        public System.DateTime ModifiedOn { get; set; }

        /// <summary>
        /// Gets/sets whether watermark should be parsed from the document
        /// </summary>
        [JsonProperty("DL")]
        public bool Deleted { get; set; }

        /// <summary>
        /// Marker of whether watermark has been binded onto the MetaDocument
        /// </summary>
        internal bool Binded { get; set; }
        #endregion
    }
}
