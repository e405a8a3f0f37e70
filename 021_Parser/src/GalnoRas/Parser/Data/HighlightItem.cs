#pragma warning disable 1591

using System;

namespace GalnoRas.Parser.Data
{
    /// <summary>
    /// Contains item to be used for search result highlighting.
    /// </summary>
    public sealed class HighlightItem
    {
        private int position;
        private string text;

        /// <summary>
        /// A negative position is rejected. Null text is stored as empty, so Text is never null.
        /// </summary>
        internal HighlightItem(int position, string text)
        {
            if (position < 0)
                throw new ArgumentOutOfRangeException("position");
            
            Position = position;
            Text = text == null ? string.Empty : text;
        }

        /// <summary>
        /// Gets the highlighted text start coordinate in document text.
        /// </summary>
        public int Position
        {
            get { return this.position; }
            private set { this.position = value; }
        }

        /// <summary>
        /// Gets the highlighted text.
        /// </summary>
        public string Text
        {
            get { return this.text; }
            private set { this.text = value; }
        }
    }
}
