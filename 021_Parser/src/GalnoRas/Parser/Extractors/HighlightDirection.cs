namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Highlights generate directions
    /// </summary>
    public enum HighlightDirection
    {
        /// <summary>
        /// Left direction
        /// </summary>
        Left,

        /// <summary>
        /// Right direction
        /// </summary>
        Right
    }
}
