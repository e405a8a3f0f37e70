namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Highlights generate mode
    /// </summary>
    public enum HighlightMode
    {
        /// <summary>
        /// Fixed width of highlights 
        /// </summary>
        FixedWidth,

        /// <summary>
        /// Words count for left and right part
        /// </summary>
        WordsCount,

        /// <summary>
        /// Whole line of text from search  result 
        /// </summary>
        Line,

        /// <summary>
        /// Line of text from search result, cut to a maximum length
        /// </summary>
        LineWithMergin
    }
}
