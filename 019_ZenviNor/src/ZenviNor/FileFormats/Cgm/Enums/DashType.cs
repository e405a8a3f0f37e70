namespace ZenviNor.FileFormats.Cgm.Enums
{
    /// <summary>
    /// Type of the dash.
    /// </summary>
    public enum DashType
    {
        /// <summary>
        /// Starts at 1; a zero value is not SOLID or any member.
        /// </summary>
        SOLID = 1,
        DASH = 2,
        DOT = 3,
        DASH_DOT = 4,
        DASH_DOT_DOT = 5
    }
}
