using System;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Container for storing search Regex options.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class RegexSearchOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RegexSearchOptions"/> class. 
        /// </summary>
        /// <param name="highlightOptions"><see cref="SearchHighlightOptions"/></param>
        /// <param name="wordSeparators"><see cref="WordSeparators"/></param>
        public RegexSearchOptions(SearchHighlightOptions highlightOptions, WordSeparators wordSeparators)
        {
            // A null highlight option falls back to SearchHighlightOptions.Empty, so
            // HighlightOptions is never null.
            SearchHighlightOptions setHighlightOptions = highlightOptions ?? SearchHighlightOptions.Empty;
            this.HighlightOptions = setHighlightOptions;

            // A null separator set falls back to WordSeparators.Default.
            WordSeparators setWordSeparators = wordSeparators ?? WordSeparators.Default;
            this.WordSeparators = setWordSeparators;
        }
        /// <summary>
        /// Gets <see cref="SearchHighlightOptions"/>
        /// </summary>
        public SearchHighlightOptions HighlightOptions { get; private set; }
        /// <summary>
        /// Gets <see cref="WordSeparators"/>
        /// </summary>
        public WordSeparators WordSeparators { get; private set; }
        /// <summary>
        /// Creates text <see cref="HighlightOptions"/> for left text
        /// <param name="position">New position</param>
        /// </summary>
        /// <returns>text <see cref="HighlightOptions"/> for left text</returns>
        public HighlightOptions CreateLeftHighlightOptions(int position)
        {
            // Left context uses the configured LeftLength and the shared highlight mode and
            // separators.
            return new HighlightOptions(HighlightDirection.Left, position, this.HighlightOptions.HighlightMode, this.HighlightOptions.LeftLength, this.WordSeparators);
        }
        /// <summary>
        /// Creates text <see cref="HighlightOptions"/> for right text
        /// <param name="position">New position</param>
        /// </summary>
        /// <returns>text <see cref="HighlightOptions"/> for right text</returns>
        public HighlightOptions CreateRightHighlightOptions(int position)
        {
            // Right context uses RightLength and otherwise mirrors the left-side options.
            return new HighlightOptions(HighlightDirection.Right, position, this.HighlightOptions.HighlightMode, this.HighlightOptions.RightLength, this.WordSeparators);
        }
    }
}
