namespace GalnoRas.Parser.Legacy.Extractors
{
    using System;

    /// <summary>
    /// Defines search result.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class SearchResult
    {
        private string leftText;
        private string rightText;
        private string foundText;
        private int index;

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchResult"/> class.
        /// </summary>
        /// <param name="index">The position of found text.</param>
        /// <param name="foundText">The found text.</param>
        /// <param name="leftText">The highlighted left text.</param>
        /// <param name="rightText">The highlighted right text.</param>
        public SearchResult(int index, string foundText, string leftText, string rightText)
        {
            // None of the values are checked, so null texts and negative indexes are stored as
            // given.
            this.Index = index;
            this.FoundText = foundText;
            this.LeftText = leftText;
            this.RightText = rightText;
        }

        /// <summary>
        /// Gets the highlighted left text.
        /// </summary>
        public string LeftText
        {
            get { return this.leftText; }

            private set { this.leftText = value; }
        }

        /// <summary>
        /// Gets the highlighted right text.
        /// </summary>
        public string RightText
        {
            get { return this.rightText; }

            private set { this.rightText = value; }
        }

        /// <summary>
        /// Gets the found text.
        /// </summary>
        public string FoundText
        {
            get { return this.foundText; }

            private set { this.foundText = value; }
        }

        /// <summary>
        /// Gets the position of found text.
        /// </summary>
        public int Index
        {
            get { return this.index; }

            private set { this.index = value; }
        }

        /// <summary>
        /// Adds the position for current instance.
        /// </summary>
        /// <param name="position">The additional position.</param>
        /// <returns>New instance with updated position.</returns>
        public SearchResult AddPosition(int position)
        {
            // A new instance is returned and this one is left as it was; for example an Index of 5
            // plus a position of 100 gives 105 and keeps the same texts.
            return new SearchResult(this.Index + position, this.FoundText, this.LeftText, this.RightText);
        }
    }
}
