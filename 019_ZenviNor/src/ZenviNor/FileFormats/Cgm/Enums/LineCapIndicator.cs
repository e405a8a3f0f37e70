namespace ZenviNor.FileFormats.Cgm.Enums
{
    /// <summary>
    /// Indicates the cap to use when drawing a wide line with square ends.
    /// </summary>
    public enum LineCapIndicator
    {
        /// <summary>
        /// Starts at 1, so a zero-initialized value names no cap.
        /// </summary>
        UNSPECIFIED = 1,
        BUTT = 2,
        ROUND = 3,
        PROJECTING_SQUARE = 4,
        TRIANGLE = 5
    }
}
