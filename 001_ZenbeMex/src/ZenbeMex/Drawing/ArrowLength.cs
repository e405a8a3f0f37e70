namespace ZenbeMex.Drawing
{
    /// <summary>
    /// Specifies the length of an arrow head.
    /// </summary>
    public enum ArrowLength
    {
        /// <summary>
        /// Short arrow length.
        /// </summary>
        Short = 0,

        /// <summary>
        /// Medium arrow length.
        /// </summary>
        Medium = 1,

        /// <summary>
        /// Long arrow length.
        /// </summary>
        Long = 2,

        /// <summary>
        /// Arrow length is not defined, i.e. default length.
        /// </summary>
        Default = 0
    }
}
