namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Text extraction quality mode.
    /// </summary>
    public enum QualityMode
    {
        /// <summary>
        /// The high. High quality text extraction. Bigger memory consumption.
        /// </summary>
        High = 0,

        /// <summary>
        /// The normal. Normal quality text extraction with average memory consumption.
        /// </summary>
        Normal = 1,

        /// <summary>
        /// The low. Low quality text extraction with least memory consumption. Not recommended to use for legacy documents.
        /// </summary>
        Low = 2
    }
}
