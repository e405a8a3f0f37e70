namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Represents options of highlight operation.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class HighlightOptions
    {
        #region Fields

        /// <summary>
        /// Gets or sets highlight direction.
        /// </summary>
        private HighlightDirection direction;

        /// <summary>
        /// Gets or sets word separators.
        /// </summary>
        private WordSeparators wordSeparators;

        /// <summary>
        /// Gets or sets position
        /// </summary>
        private int position;

        /// <summary>
        /// Gets or sets highlight mode
        /// </summary>
        private HighlightMode mode;

        /// <summary>
        /// Gets or sets highlight length.
        /// </summary>
        private int length;

        #endregion

        #region Constructors and Destructors
        
        /// <summary>
        /// Initializes a new instance of the <see cref="HighlightOptions"/> class.
        /// </summary>
        /// <param name="highlightDirection">The highlight direction.</param>
        /// <param name="position">The position.</param>
        /// <param name="mode">The highlight mode.</param>
        /// <param name="length">The length of highlight.</param>
        /// <param name="wordSeparators">The word separators.</param>
        internal HighlightOptions(HighlightDirection highlightDirection, int position, HighlightMode mode, int length, WordSeparators wordSeparators)
        {
            // Length comes from the factory that was used: a character count, a word count, a
            // maximum line length, or -1 when it does not apply.
            this.SetDirection(highlightDirection);
            this.SetPosition(position);
            this.SetLength(length);
            this.SetMode(mode);
            // A null separator set falls back to WordSeparators.Default, so WordSeparators never
            // returns null.
            this.SetWordSeparators(wordSeparators ?? WordSeparators.Default);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets highlight direction.
        /// </summary>
        public HighlightDirection Direction => direction;

        /// <summary>
        /// Sets highlight direction.
        /// </summary>
        /// <param name="value">The highlight direction.</param>        
        private void SetDirection(HighlightDirection value)
        {
            direction = value;
        }

        /// <summary>
        /// Gets word separators.
        /// </summary>
        public WordSeparators WordSeparators => wordSeparators;

        /// <summary>
        /// Sets word separators.
        /// </summary>
        /// <param name="value">The word separators.</param>        
        private void SetWordSeparators(WordSeparators value)
        {
            wordSeparators = value;
        }

        /// <summary>
        /// Gets position.
        /// </summary>
        public int Position => position;

        /// <summary>
        /// Sets position.
        /// </summary>
        /// <param name="value">The position.</param>        
        private void SetPosition(int value)
        {
            position = value;
        }

        /// <summary>
        /// Gets highlight mode.
        /// </summary>
        public HighlightMode Mode => mode;

        /// <summary>
        /// Sets highlight mode.
        /// </summary>
        /// <param name="value">The highlight mode.</param>        
        private void SetMode(HighlightMode value)
        {
            mode = value;
        }

        /// <summary>
        /// Gets highlight length.
        /// </summary>
        public int Length => length;

        /// <summary>
        /// Sets highlight length.
        /// </summary>
        /// <param name="value">The length.</param>        
        private void SetLength(int value)
        {
            length = value;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates the fixed paragraph length options.
        /// </summary>
        /// <param name="direction">The direction.</param>
        /// <param name="position">The position.</param>
        /// <param name="length">The length.</param>
        /// <returns>The highlight options instance.</returns>
        public static HighlightOptions CreateFixedLengthOptions(HighlightDirection direction, int position, int length)
        {
            // Only the word-count factory takes separators; the other factories pass null and so
            // get the default set.
            return new HighlightOptions(direction, position, HighlightMode.FixedWidth, length, null);
        }

        /// <summary>
        /// Creates the words count options.
        /// </summary>
        /// <param name="direction">The direction.</param>
        /// <param name="position">The position.</param>
        /// <param name="wordsCount">The words count.</param>
        /// <returns>The highlight options instance.</returns>
        public static HighlightOptions CreateWordsCountOptions(HighlightDirection direction, int position, int wordsCount)
        {
            return CreateWordsCountOptions(direction, position, wordsCount, null);
        }

        /// <summary>
        /// Creates the words count options.
        /// </summary>
        /// <param name="direction">The direction.</param>
        /// <param name="position">The position.</param>
        /// <param name="wordsCount">The words count.</param>
        /// <param name="wordSeparators">The word separators.</param>
        /// <returns>
        /// The highlight options instance.
        /// </returns>
        public static HighlightOptions CreateWordsCountOptions(HighlightDirection direction, int position, int wordsCount, WordSeparators wordSeparators)
        {
            return new HighlightOptions(direction, position, HighlightMode.WordsCount, wordsCount, wordSeparators);
        }

        /// <summary>
        /// Creates the single line options.
        /// </summary>
        /// <param name="direction">The direction.</param>
        /// <param name="position">The position.</param>
        /// <returns>The highlight options instance.</returns>
        public static HighlightOptions CreateLineOptions(HighlightDirection direction, int position)
        {
            // -1 marks that no length applies in single-line mode.
            return new HighlightOptions(direction, position, HighlightMode.Line, -1, null);
        }

        /// <summary>
        /// Creates the line options.
        /// </summary>
        /// <param name="direction">The direction.</param>
        /// <param name="position">The position.</param>
        /// <param name="maxLength">The max length.</param>
        /// <returns>
        /// The highlight options instance.
        /// </returns>
        public static HighlightOptions CreateLineOptions(HighlightDirection direction, int position, int maxLength)
        {
            return new HighlightOptions(direction, position, HighlightMode.LineLength, maxLength, null);
        }

        #endregion
    }
}
