namespace ZenviNor.FileFormats.Cgm.Enums
{
    /// <summary>
    /// Closure type for an arc.
    /// </summary>
    public enum ClosureType
    {
        /// <summary>
        /// Pie.
        /// </summary>
        PIE = 0,

        /// <summary>
        /// Chord.
        /// </summary>
        CHORD = 1
    }
}
