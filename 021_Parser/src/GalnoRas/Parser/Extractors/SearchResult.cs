using System;

namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// A search result provides information about foundText and 
    /// surrounding context.
    /// </summary>
    public sealed class SearchResult
    {
        /// <summary>
        /// Gets the text before the found text.
        /// </summary>
        public string LeftText { get; private set; }

        /// <summary>
        /// Gets the text after the found text.
        /// </summary>
        public string RightText { get; private set; }

        /// <summary>
        /// Gets the found text.
        /// </summary>
        public string FoundText { get; private set; }

        /// <summary>
        /// Gets the zero based position of the found text.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Search result constructor.
        /// </summary>
        /// <param name="index">Zero based indexOf position.</param>
        /// <param name="foundText">Full search result entrance.</param>
        /// <param name="leftText">Max text length before entrance.</param>
        /// <param name="rightText">Max text length after entrance.</param>
        public SearchResult(int index, string foundText, string leftText, string rightText)
        {
            // Values are stored as given with no checks, so a null text or a negative index stays
            // as it is.
            this.Index = index;
            this.FoundText = foundText;
            this.LeftText = leftText;
            this.RightText = rightText;
        }

        /// <summary>
        /// Creates new search results object by shifting indexOf 
        /// property by given number.
        /// </summary>
        /// <param name="position">Positive or negative shift position.</param>
        /// <returns>New search result object.</returns>
        public SearchResult AddPosition(int position)
        {
            // The original is left unchanged and a new result is returned. For example, Index 10
            // with AddPosition(-4) gives 6. The result is not checked and can go negative.
            return new SearchResult(this.Index + position, this.FoundText, this.LeftText, this.RightText);
        }
    }
}
