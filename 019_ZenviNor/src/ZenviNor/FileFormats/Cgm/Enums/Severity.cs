namespace ZenviNor.FileFormats.Cgm.Enums
{
    /// <summary>
    /// Provides severity levels of problem occurred while CGM file processing or rendering.
    /// </summary>
    public enum Severity
    {
        /// <summary>
        /// Implicit values 0 to 3 follow declaration order, Info first.
        /// </summary>
        Info,
        Unsupported,
        Unimplemented,
        Fatal
    }
}
