using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects
{
    /// <summary>
    /// Pattern object
    /// </summary>
    [JsonObjectAttribute(MemberSerialization.OptIn)]
    public class CdrVectorPattern : CdrDictionaryItem
    {
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        [JsonProperty]
        public byte[] Data { get; set; }

        /// <summary>
        /// Dispose managed object resources
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            // Releasing clears the reference so the byte array can be collected. Data reads null
            // after release.
            Data = null;
        }
    }
}
