namespace SelneNo.FileFormats.Emf.Emf.Objects
{
    using Newtonsoft.Json;

    /// <summary>
    /// The EMFHeaderExtension2 specifies size information for an enhanced metafile.
    /// </summary>
    [JsonObject(memberSerialization: Newtonsoft.Json.MemberSerialization.OptIn)]
    public sealed class EmfHeaderExtension2
        : EmfHeaderObject
    {
        /// <summary>
        /// An unsigned integer that specifies the width, in micrometers, of the reference device. A micrometer is one millionth of a meter, or 1/25400 of an inch.
        /// </summary>
        [JsonProperty]
        private int micrometersX; // uint

        /// <summary>
        /// An unsigned integer that specifies the height, in micrometers, of the reference device. A micrometer is one millionth of a meter, or 1/25400 of an inch.
        /// </summary>
        [JsonProperty]
        private int micrometersY; // uint

        /// <summary>
        /// Gets or sets <see cref="int"/>, an unsigned integer that specifies the width, in micrometers, of the reference device.
        /// </summary>
        /// <value>The micrometers x.</value>
        public int MicrometersX
        {
            // JSON uses the opt-in field names micrometersX and micrometersY, not these property
            // names.
            get
            {
                return this.micrometersX;
            }

            set
            {
                // For example, a reference device 210 mm wide is 210000 micrometers. Signed
                // storage caps the value at 2147483647, roughly 2147 m.
                this.micrometersX = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="int"/>, an unsigned integer that specifies the height, in micrometers, of the reference device.
        /// </summary>
        /// <value>The micrometers y.</value>
        public int MicrometersY
        {
            get
            {
                return this.micrometersY;
            }

            set
            {
                this.micrometersY = value;
            }
        }
    }
}
