namespace ZenviNor.FileFormats.Cgm.Enums
{
    /// <summary>
    /// Mode to apply for clipping.
    /// </summary>
    public enum ClippingMode
    {
        /// <summary>
        /// Locus.
        /// </summary>
        LOCUS = 0,

        /// <summary>
        /// Shape.
        /// </summary>
        SHAPE = 1,

        /// <summary>
        /// Locus then shape.
        /// </summary>
        LOCUSTHENSHAPE = 2
    }
}
