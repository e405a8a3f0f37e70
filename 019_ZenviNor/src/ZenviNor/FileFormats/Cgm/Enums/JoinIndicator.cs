namespace ZenviNor.FileFormats.Cgm.Enums
{
    /// <summary>
    /// Join type between two lines of a dash type
    /// </summary>
    public enum JoinIndicator
    {
        /// <summary>
        /// Starts at 1; default(0) is not UNSPECIFIED or any member.
        /// </summary>
        UNSPECIFIED = 1,
        MITRE = 2,
        ROUND = 3,
        BEVEL = 4
    }
}
