using System;

namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Represents a search highlight options.
    /// </summary>
    public sealed class SearchHighlightOptions
    {
        #region Class Constructor

        private SearchHighlightOptions(int leftLength, int rightLength, HighlightMode highlightMode)
        {
            // Negative lengths are allowed only in Line mode, where the no-argument factory passes
            // -1.
            if (highlightMode != HighlightMode.Line)
            {
                // In fixed-width and word-count modes both lengths must be zero or more. The
                // exception names the left length first if both are negative.
                if (leftLength < 0 || rightLength < 0)
                    throw new ArgumentOutOfRangeException(leftLength < 0 ? "leftLength" : "rightLength");
            }

            this.LeftLength = leftLength;
            this.RightLength = rightLength;
            this.HighlightMode = highlightMode;
        }

        #endregion

        #region Public Static Fields

        /// <summary>
        /// Gets empty search highlight options.
        /// </summary>
        public static readonly SearchHighlightOptions Empty = CreateFixedLengthOptions(0);

        #endregion

        #region Properties

        /// <summary>
        /// Gets the highlight mode.
        /// </summary>
        public HighlightMode HighlightMode { get; private set; }
        /// <summary>
        /// Gets the left length.
        /// </summary>
        public int LeftLength { get; private set; }
        /// <summary>
        /// Gets the right length.
        /// </summary>
        public int RightLength { get; private set; }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Creates a fixed length options.
        /// </summary>
        ///
        /// <param name="length">The length.</param>
        /// <returns>The search highlight options.</returns>
        public static SearchHighlightOptions CreateFixedLengthOptions(int length)
        {
            // The same length is used on both sides. For example, 10 gives 10 characters left and
            // 10 right.
            return new SearchHighlightOptions(length, length, HighlightMode.FixedWidth);
        }
        /// <summary>
        /// Creates a fixed length options.
        /// </summary>
        ///
        /// <param name="leftLength">The left length.</param>
        /// <param name="rightLength">The right length.</param>
        /// <returns>The search highlight options.</returns>
        public static SearchHighlightOptions CreateFixedLengthOptions(int leftLength, int rightLength)
        {
            return new SearchHighlightOptions(leftLength, rightLength, HighlightMode.FixedWidth);
        }
        /// <summary>
        /// Creates a words count options.
        /// </summary>
        ///
        /// <param name="wordsCount">Number of words.</param>
        /// <returns>The search highlight options.</returns>
        public static SearchHighlightOptions CreateWordsCountOptions(int wordsCount)
        {
            // The count is applied to each side separately. For example, 3 gives up to 3 words
            // before and 3 after.
            return new SearchHighlightOptions(wordsCount, wordsCount, HighlightMode.WordsCount);
        }
        /// <summary>
        /// Creates a words count options.
        /// </summary>
        ///
        /// <param name="leftWordsCount">The left words count.</param>
        /// <param name="rightWordsCount">The right words count.</param>
        /// <returns>The search highlight options.</returns>
        public static SearchHighlightOptions CreateWordsCountOptions(int leftWordsCount, int rightWordsCount)
        {
            return new SearchHighlightOptions(leftWordsCount, rightWordsCount, HighlightMode.WordsCount);
        }
        /// <summary>
        /// Creates a line options.
        /// </summary>
        ///
        /// <returns>The search highlight options.</returns>
        public static SearchHighlightOptions CreateLineOptions()
        {
            // Passes -1 for both sides, which only Line mode accepts.
            return new SearchHighlightOptions(-1, -1, HighlightMode.Line);
        }
        /// <summary>
        /// Creates a line options.
        /// </summary>
        ///
        /// <param name="maxLength">The maximum content length.</param>
        /// <returns>The search highlight options.</returns>
        public static SearchHighlightOptions CreateLineOptions(int maxLength)
        {
            // The same maximum length is applied to both sides of the line.
            return new SearchHighlightOptions(maxLength, maxLength, HighlightMode.Line);
        }
        /// <summary>
        /// Creates a line options.
        /// </summary>
        ///
        /// <param name="leftMaxLength">The left maximum content length.</param>
        /// <param name="rightMaxLength">The right maximum content length.</param>
        /// <returns>The search highlight options.</returns>
        public static SearchHighlightOptions CreateLineOptions(int leftMaxLength, int rightMaxLength)
        {
            return new SearchHighlightOptions(leftMaxLength, rightMaxLength, HighlightMode.Line);
        }

        #endregion
    }
}
