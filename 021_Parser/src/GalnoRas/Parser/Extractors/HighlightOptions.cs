namespace GalnoRas.Parser.Extractors
{
	/// <summary>
	/// Highlight options. Used to highlight text in the found text areas.
	/// </summary>
	public sealed class HighlightOptions
	{
		private HighlightDirection direction;
		private WordSeparators wordSeparators;
		private int position;
		private HighlightMode mode;
		private int length;

		internal HighlightOptions(HighlightDirection direction, int position, HighlightMode mode, int length, WordSeparators wordSeparators)
		{
			this.setDirection(direction);
			this.setPosition(position);
			this.setLength(length);
			this.setMode(mode);
			this.setWordSeparators(wordSeparators ?? WordSeparators.Default);
		}

		/// <summary>
		/// Gets the highlight section direction relatively to the staring position in the text area.
		/// </summary>
		/// <value>
		/// The highlight section direction.
		/// </value>
		public HighlightDirection Direction
		{
			get { return this.direction; }
		}

		private void setDirection(HighlightDirection value)
		{
			this.direction = value;
		}

        /// <summary>
        /// Gets the word separators.
        /// </summary>
        /// <value>
        /// The word separators.
        /// </value>
        public WordSeparators WordSeparators
        {
            get { return this.wordSeparators; }
        }

        private void setWordSeparators(WordSeparators value)
        {
            this.wordSeparators = value;
        }

        /// <summary>
        /// Gets the start position of the highlight section.
        /// </summary>
        /// <value>
        /// The start position (in 0-length string coordinates).
        /// </value>
        public int Position
		{
			get { return this.position; }
		}

		private void setPosition(int value)
		{
			this.position = value;
		}

		/// <summary>
		/// Gets the highlight mode.
		/// </summary>
		/// <value>
		/// The highlight mode.
		/// </value>
		public HighlightMode Mode
		{
			get { return this.mode; }
		}

		private void setMode(HighlightMode value)
		{
			this.mode = value;
		}

		/// <summary>
		/// Gets the highlight section length.
		/// </summary>
		/// <value>
		/// The highlight section length.
		/// </value>
		public int Length
		{
			get { return this.length; }
		}

		private void setLength(int value)
		{
			this.length = value;
		}

		/// <summary>
		/// Creates the highlight options object with text highlight with fixed length.
		/// </summary>
		/// <param name="direction">The highlight section direction relatively to <paramref name="position"/> in the text area.</param>
		/// <param name="position">The start position of the highlight section (in 0-length string coordinates).</param>
		/// <param name="length">The highlight section length.</param>
		public static HighlightOptions CreateFixedLengthOptions(HighlightDirection direction, int position, int length)
		{
			return new HighlightOptions(direction, position, HighlightMode.FixedWidth, length, null);
		}

        /// <summary>
        /// Creates the highlight options object with text highlight by words.
        /// </summary>
        /// <param name="direction">The highlight section direction relatively to <paramref name="position"/> in the text area.</param>
        /// <param name="position">The start position of the highlight section (in 0-length string coordinates).</param>
        /// <param name="wordsCount">The number of words to highlight.</param>
        public static HighlightOptions CreateWordsCountOptions(HighlightDirection direction, int position, int wordsCount)
        {
            return CreateWordsCountOptions(direction, position, wordsCount, null);
        }

        /// <summary>
        /// Creates the highlight options object with text highlight by words.
        /// </summary>
        /// <param name="direction">The highlight section direction relatively to <paramref name="position"/> in the text area.</param>
        /// <param name="position">The start position of the highlight section (in 0-length string coordinates).</param>
        /// <param name="wordsCount">The number of words to highlight.</param>
        /// <param name="wordSeparators">The word separators.</param>
        public static HighlightOptions CreateWordsCountOptions(HighlightDirection direction, int position, int wordsCount, WordSeparators wordSeparators)
        {
            return new HighlightOptions(direction, position, HighlightMode.WordsCount, wordsCount, wordSeparators);
        }

        /// <summary>
        /// Creates the highlight options object with line highlight.
        /// </summary>
        /// <param name="direction">The highlight section direction relatively to <paramref name="position"/> in the text area.</param>
        /// <param name="position">The start position of the highlight section (in 0-length string coordinates).</param>
        public static HighlightOptions CreateLineOptions(HighlightDirection direction, int position)
		{
			return new HighlightOptions(direction, position, HighlightMode.Line, -1, null);
		}

		/// <summary>
		/// Creates the highlight options object with line highlight with the length limited by some <paramref name="maxLength"/>.
		/// </summary>
		/// <param name="direction">The highlight section direction relatively to <paramref name="position"/> in the text area.</param>
		/// <param name="position">The start position of the highlight section (in 0-length string coordinates).</param>
		/// <param name="maxLength">The maximum authorized length. The line will be trunked to this length value if height pixels per line is insufficient to highlight the whole line.</param>
		public static HighlightOptions CreateLineOptions(HighlightDirection direction, int position, int maxLength)
		{
			return new HighlightOptions(direction, position, HighlightMode.LineWithMergin, maxLength, null);
		}
	}
}
