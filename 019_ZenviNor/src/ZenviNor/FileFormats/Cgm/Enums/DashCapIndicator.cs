namespace ZenviNor.FileFormats.Cgm.Enums
{
    /// <summary>
    /// Indicates way how to draw joins between two lines of a dash type.
    /// </summary>
    public enum DashCapIndicator
    {
        /// <summary>
        /// Numbering starts at 1, so default(0) matches no member here.
        /// </summary>
        UNSPECIFIED = 1,
        BUTT = 2,
        MATCH = 3
    }
}
