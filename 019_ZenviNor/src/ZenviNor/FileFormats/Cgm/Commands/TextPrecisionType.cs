namespace ZenviNor.FileFormats.Cgm.Commands
{
    /// <summary>
    /// Type for text precision.
    /// </summary>
    public enum TextPrecisionType
    {

        /// <summary>
        /// Explicit numbering 0 to 2; STRING, being 0, is the default.
        /// </summary>
        STRING = 0,
        CHAR = 1,
        STROKE = 2
    }
}
