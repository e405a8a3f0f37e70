namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// List type
    /// </summary>
    public enum ListType
    {
        /// <summary>
        /// Unordered list
        /// </summary>
        Unordered,

        /// <summary>
        /// Ordered list
        /// </summary>
        Ordered
    }
}
