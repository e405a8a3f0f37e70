namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Represents a search options.
    /// </summary>
    public sealed partial class SearchOptions
    {
        #region Class Constructor

        /// <summary>
        /// Initializes a new instance of the SearchOptions class.
        /// </summary>
        ///
        /// <param name="highlightOptions">The highlight options.</param>
        /// <param name="isCaseSensitive">True if is case sensitive, false if not.</param>
        public SearchOptions(SearchHighlightOptions highlightOptions, bool isCaseSensitive)
            : this(highlightOptions, isCaseSensitive, false, null)
        {
            // The chained constructor has already set these values. They are assigned again here
            // with the same null fallback.
            this.HighlightOptions = highlightOptions ?? SearchHighlightOptions.Empty;
            this.IsCaseSensitive = isCaseSensitive;
        }
        /// <summary>
        /// Initializes a new instance of the SearchOptions class.
        /// </summary>
        ///
        /// <param name="highlightOptions">The highlight options.</param>
        /// <param name="isCaseSensitive">True if is case sensitive, false if not.</param>
        /// <param name="isWholeWord">True if search only whole words.</param>
        /// <param name="wordSeparators">The word separators.</param>
        public SearchOptions(SearchHighlightOptions highlightOptions, bool isCaseSensitive, 
            bool isWholeWord, WordSeparators wordSeparators)
        {
            // A null argument falls back to the empty highlight options or the default separators,
            // so neither property is ever null.
            this.HighlightOptions = highlightOptions ?? SearchHighlightOptions.Empty;
            this.IsCaseSensitive = isCaseSensitive;
            this.IsWholeWord = isWholeWord;
            // The separators are used both for counting context words and for whole-word matching.
            this.WordSeparators = wordSeparators ?? WordSeparators.Default;
        }

        #endregion

        #region Public Static Fields

        /// <summary>
        /// Gets a empty search options.
        /// </summary>
        public static readonly SearchOptions Empty = new SearchOptions((SearchHighlightOptions)null);

        #endregion

        #region Properties

        /// <summary>
        /// Gets the value that indicates how to show a match and its context.
        /// </summary>
        public SearchHighlightOptions HighlightOptions { get; private set; }
        /// <summary>
        /// Gets the value that indicates whether a search must be 
        /// case sensitive.
        /// </summary>
        public bool IsCaseSensitive { get; private set; }
        /// <summary>
        /// Gets the value that indicates whether a search must be 
        /// whole word.
        /// </summary>
        public bool IsWholeWord { get; private set; }
        /// <summary>
        /// Gets the collection of word separators used 
        /// while counting words or a whole words search.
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
            // The left context uses LeftLength with the shared mode and separators.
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
            // The right context uses RightLength, so the two sides may differ.
            return new HighlightOptions(HighlightDirection.Right, position, this.HighlightOptions.HighlightMode, 
                this.HighlightOptions.RightLength, this.WordSeparators);
        }

        #endregion
    }
}
