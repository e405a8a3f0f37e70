namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Represents a regex search options.
    /// </summary>
    public sealed class RegexSearchOptions
    {
        #region Class Constructor

        /// <summary>
        /// Initializes a new instance of the RegexSearchOptions class.
        /// </summary>
        /// 
        /// <param name="highlightOptions">The highlight options.</param>
        /// <param name="wordSeparators">The word separators.</param>
        public RegexSearchOptions(SearchHighlightOptions highlightOptions, WordSeparators wordSeparators)
        {
            // A null argument falls back to the empty highlight options or the default word
            // separators, so both properties are never null.
            this.HighlightOptions = highlightOptions ?? SearchHighlightOptions.Empty;
            this.WordSeparators = wordSeparators ?? WordSeparators.Default;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the value that indicates how to show a match and its context.
        /// </summary>
        public SearchHighlightOptions HighlightOptions { get; private set; }
        /// <summary>
        /// Gets the collection of word separators used 
        /// while counting words.
        /// </summary>
        public WordSeparators WordSeparators { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Creates a left highlight options.
        /// </summary>
        ///
        /// <param name="position">The position.</param>
        /// <returns>The left highlight options.</returns>
        public HighlightOptions CreateLeftHighlightOptions(int position)
        {
            // The left context uses only LeftLength. The mode and separators are shared with the
            // right side.
            return new HighlightOptions(HighlightDirection.Left, position, this.HighlightOptions.HighlightMode, 
                this.HighlightOptions.LeftLength, this.WordSeparators);
        }
        /// <summary>
        /// Creates a right highlight options.
        /// </summary>
        ///
        /// <param name="position">The position.</param>
        /// <returns>The right highlight options.</returns> 
        public HighlightOptions CreateRightHighlightOptions(int position)
        {
            // The right context uses only RightLength. This lets the two sides of a match differ
            // in size.
            return new HighlightOptions(HighlightDirection.Right, position, this.HighlightOptions.HighlightMode, 
                this.HighlightOptions.RightLength, this.WordSeparators);
        }

        #endregion
    }
}
