namespace ZenviNor.FileFormats.Cgm.Elements
{
    /// <summary>
    /// External elements
    /// </summary>
    public enum ExternalElement
    {
        /// <summary>
        /// Unused
        /// </summary>
        UNUSED_0 = 0,

        /// <summary>
        /// Message
        /// </summary>
        MESSAGE = 1,

        /// <summary>
        /// Application data
        /// </summary>
        APPLICATION_DATA = 2,
    }
}
