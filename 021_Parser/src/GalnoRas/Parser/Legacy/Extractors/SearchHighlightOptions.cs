namespace GalnoRas.Parser.Legacy.Extractors
{
    using System;

    /// <summary>
    /// Defines search highlight options with fixed length instead of isLeft parameter in CreateHighlightOptions methods of ISearchOptions.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class SearchHighlightOptions
    {
        /// <summary>
        /// Empty options.
        /// </summary>
        public static readonly SearchHighlightOptions Empty = CreateFixedLengthOptions(0);

        /// <summary>
        /// Gets the type of length for each highlight direction.
        /// </summary>
        public HighlightMode HighlightMode { get { return this.highlightMode; } private set { this.highlightMode = value; } }

        /// <summary>
        /// Gets the length of the left highlight, WordsSeparator type of highlight or maximal length of the left highlight.
        /// </summary>
        public int LeftLength { get { return this.leftLength; } private set { this.leftLength = value; } }

        /// <summary>
        /// Gets the length of the right highlight, WordsSeparator type of highlight or maximal length of the right highlight.
        /// </summary>
        public int RightLength { get { return this.rightLength; } private set { this.rightLength = value; } }

        /// <summary>
        /// Creates the fixed length options.
        /// </summary>
        /// <param name="length">The length of the symmetric left and right highlights.</param>
        /// <returns>Fixed length options.</returns>
        public static SearchHighlightOptions CreateFixedLengthOptions(int length)
        {
            // The same value is used for both sides, so a length of 10 gives 10 on the left and 10
            // on the right.
            return new SearchHighlightOptions(length, length, HighlightMode.FixedWidth);
        }

        /// <summary>
        /// Creates the fixed length options.
        /// </summary>
        /// <param name="leftLength">The length of the left highlight.</param>
        /// <param name="rightLength">The length of the right highlight.</param>
        /// <returns>Fixed length options.</returns>
        public static SearchHighlightOptions CreateFixedLengthOptions(int leftLength, int rightLength)
        {
            // Both lengths must be zero or more, otherwise the constructor throws.
            return new SearchHighlightOptions(leftLength, rightLength, HighlightMode.FixedWidth);
        }

        /// <summary>
        /// Creates the words count options.
        /// </summary>
        /// <param name="wordsCount">The words count of the symmetric left and right highlights.</param>
        /// <returns>Words count options.</returns>
        public static SearchHighlightOptions CreateWordsCountOptions(int wordsCount)
        {
            // Word counts are symmetric here; 3 means three words on each side of the match.
            return new SearchHighlightOptions(wordsCount, wordsCount, HighlightMode.WordsCount);
        }

        /// <summary>
        /// Creates the words count options.
        /// </summary>
        /// <param name="leftWordsCount">The words count of the left highlight.</param>
        /// <param name="rightWordsCount">The words count of the right highlight.</param>
        /// <returns>Words count options.</returns>
        public static SearchHighlightOptions CreateWordsCountOptions(int leftWordsCount, int rightWordsCount)
        {
            // Both counts must be zero or more, otherwise the constructor throws.
            return new SearchHighlightOptions(leftWordsCount, rightWordsCount, HighlightMode.WordsCount);
        }

        /// <summary>
        /// Creates the line options.
        /// </summary>
        /// <returns>Line options.</returns>
        public static SearchHighlightOptions CreateLineOptions()
        {
            // Line mode is the only mode that accepts negative lengths, so -1 passes the
            // constructor check and is stored as the length for both sides.
            return new SearchHighlightOptions(-1, -1, HighlightMode.Line);
        }

        /// <summary>
        /// Creates the line options.
        /// </summary>
        /// <param name="maxLength">The the maximal line lengths for the symmetric left and right highlight.</param>
        /// <returns>Line options.</returns>
        public static SearchHighlightOptions CreateLineOptions(int maxLength)
        {
            // One maximum covers both sides; a negative value is accepted because the mode is
            // Line.
            return new SearchHighlightOptions(maxLength, maxLength, HighlightMode.Line);
        }

        /// <summary>
        /// Creates the line options.
        /// </summary>
        /// <param name="leftMaxLength">The the maximal line length for left highlight.</param>
        /// <param name="rightMaxLength">The the maximal line length for right highlight.</param>
        /// <returns>Line options.</returns>
        public static SearchHighlightOptions CreateLineOptions(int leftMaxLength, int rightMaxLength)
        {
            // Each side gets its own maximum, and neither is checked for sign in Line mode.
            return new SearchHighlightOptions(leftMaxLength, rightMaxLength, HighlightMode.Line);
        }

        private SearchHighlightOptions(int leftLength, int rightLength, HighlightMode highlightMode)
        {
            // Fixed-width and words-count modes reject negative lengths; line mode skips the
            // check, so any negative value is kept as given.
            if (highlightMode != HighlightMode.Line && (leftLength < 0 || rightLength < 0))
            {
                // When both lengths are negative the left one is reported, because it is tested
                // first.
                throw new ArgumentOutOfRangeException(leftLength < 0 ? "leftLength" : "rightMaxLength");
            }

            // The setters are private, so these three values are fixed once the constructor
            // returns.
            this.LeftLength = leftLength;
            this.RightLength = rightLength;
            this.HighlightMode = highlightMode;
        }

        private HighlightMode highlightMode;
        private int leftLength;
        private int rightLength;
    }
}
