namespace GalnoRas.Parser.Legacy.Extractors
{
    using System;

    /// <summary>
    /// Defines parameters of a search.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed partial class SearchOptions
    {
        /// <summary>
        /// A default search options.
        /// </summary>
        public static readonly SearchOptions Empty = new SearchOptions((SearchHighlightOptions)null);
        private SearchHighlightOptions highlightOptions;
        private bool isCaseSensitive;
        private bool isWholeWord;
        private WordSeparators wordSeparators;

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchOptions"/> class.
        /// </summary>
        /// <param name="highlightOptions">An options for highlighting search results. A default SearchHighlightOptions instance will be assigned if to null was set.</param>
        /// <param name="isCaseSensitive">A value indicates is case sensitive search or not.</param>
#pragma warning disable SA1008
        public SearchOptions(SearchHighlightOptions highlightOptions, bool isCaseSensitive)
            : this(highlightOptions, isCaseSensitive, false, null)
#pragma warning restore SA1008
        {
            // The chained constructor has already replaced a null argument with Empty and stored
            // the flag, so these two assignments set the same values again.
            this.HighlightOptions = highlightOptions ?? SearchHighlightOptions.Empty;
            this.IsCaseSensitive = isCaseSensitive;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchOptions"/> class.
        /// </summary>
        /// <param name="highlightOptions">An options for highlighting search results. A default SearchHighlightOptions instance will be assigned if to null was set.</param>
        /// <param name="isCaseSensitive">A value indicates is case sensitive search or not.</param>
        /// <param name="isWholeWord">A value indicates is whole word search or not.</param>
        /// <param name="wordSeparators">A symbols to use for search whole word's separations.</param>
        public SearchOptions(SearchHighlightOptions highlightOptions, bool isCaseSensitive, bool isWholeWord, WordSeparators wordSeparators)
        {
            // A null highlight argument becomes SearchHighlightOptions.Empty, a fixed-width
            // zero-length setting, so HighlightOptions is never null after construction.
            var options = highlightOptions;
            if (highlightOptions == null)
            {
                options = SearchHighlightOptions.Empty;
            }

            this.HighlightOptions = options;
            this.IsCaseSensitive = isCaseSensitive;
            this.IsWholeWord = isWholeWord;
            // A null separator argument becomes WordSeparators.Default, so the highlight factories
            // below always receive a separator set.
            var separators = wordSeparators;
            if (wordSeparators == null)
            {
                separators = WordSeparators.Default;
            }

            this.WordSeparators = separators;
        }

        /// <summary>
        /// Gets an options for highlighting search results.
        /// </summary>
        public SearchHighlightOptions HighlightOptions { get { return this.highlightOptions; } private set { this.highlightOptions = value; } }

        /// <summary>
        /// Gets a value indicates is case sensitive search or not.
        /// </summary>
        public bool IsCaseSensitive { get { return this.isCaseSensitive; } private set { this.isCaseSensitive = value; } }

        /// <summary>
        /// Gets a value indicates is whole word search or not.
        /// </summary>
        public bool IsWholeWord { get { return this.isWholeWord; } private set { this.isWholeWord = value; } }

        /// <summary>
        /// Gets a symbols to use for search whole word's separations.
        /// </summary>
        public WordSeparators WordSeparators { get { return this.wordSeparators; } private set { this.wordSeparators = value; } }

        /// <summary>
        /// Creates a left <see cref="HighlightOptions"/> instance with highlight options specified at the instance constructor.
        /// </summary>
        /// <param name="position">An index of found text.</param>
        /// <returns>A <see cref="HighlightOptions"/> instance for left highlight of found text with highlight options specified at the instance constructor.</returns>
        public HighlightOptions CreateLeftHighlightOptions(int position)
        {
            // Only the left length of the stored options is used; the mode and the separators are
            // shared by both sides.
            return new HighlightOptions(HighlightDirection.Left, position, this.HighlightOptions.HighlightMode, this.HighlightOptions.LeftLength, this.WordSeparators);
        }

        /// <summary>
        /// Creates a right <see cref="HighlightOptions"/> instance with highlight options specified at the instance constructor.
        /// </summary>
        /// <param name="position">An index of found text.</param>
        /// <returns>A <see cref="HighlightOptions"/> instance for right highlight of found text with highlight options specified at the instance constructor.</returns>
        public HighlightOptions CreateRightHighlightOptions(int position)
        {
            // Only the right length is used here, so asymmetric options yield different context
            // widths on each side.
            return new HighlightOptions(HighlightDirection.Right, position, this.HighlightOptions.HighlightMode, this.HighlightOptions.RightLength, this.WordSeparators);
        }
    }
}
