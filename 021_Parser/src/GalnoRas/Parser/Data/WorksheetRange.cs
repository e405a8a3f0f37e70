namespace GalnoRas.Parser.Data
{
    /// <summary>
    /// Represents worksheet range.
    /// </summary>
    public sealed class WorksheetRange
    {
        private readonly int MinRowIndexCore;

        private readonly int MaxRowIndexCore;

        private readonly int MinColumnIndexCore;

        private readonly int MaxColumnIndexCore;

        /// <summary>
        /// Initializes new instance of <see cref="T:GalnoRas.Parser.Data.WorksheetRange" />.
        /// </summary>
        /// <param name="minRowIndex">The range's minimum-row index (zero-based or -1 if the range is empty).</param>
        /// <param name="maxRowIndex">The range's maximum-row index (zero-based or -1 if the range is empty).</param>
        /// <param name="minColumnIndex">The range's minimum-column index (zero-based or -1 if the range is empty).</param>
        /// <param name="maxColumnIndex">The range's maximum-column index (zero-based or -1 if the range is empty).</param>
        public WorksheetRange(int minRowIndex, int maxRowIndex, int minColumnIndex, int maxColumnIndex)
        {
            // Only the two max values decide emptiness; when both are -1 the min arguments are
            // ignored and all four indexes become -1. If only one max is -1, the checks below
            // throw.
            if (maxRowIndex == -1 && maxColumnIndex == -1)
            {
                // Empty range.
                this.MinRowIndexCore = -1;
                this.MaxRowIndexCore = -1;
                this.MinColumnIndexCore = -1;
                this.MaxColumnIndexCore = -1;
                return;
            }
            // A non-empty range needs non-negative mins and max >= min on each axis, so a single
            // cell has min == max. Example: (2, 2, 0, 3) is row 2, columns 0 to 3.
            if (minRowIndex < 0)
                throw new System.ArgumentOutOfRangeException("minRowIndex");
            if (minColumnIndex < 0)
                throw new System.ArgumentOutOfRangeException("minColumnIndex");
            if (maxRowIndex < minRowIndex)
                throw new System.ArgumentOutOfRangeException("maxRowIndex");
            if (maxColumnIndex < minColumnIndex)
                throw new System.ArgumentOutOfRangeException("maxColumnIndex");
            this.MinRowIndexCore = minRowIndex;
            this.MaxRowIndexCore = maxRowIndex;
            this.MinColumnIndexCore = minColumnIndex;
            this.MaxColumnIndexCore = maxColumnIndex;
        }

        /// <summary>
        /// Gets a value indicating whether this worksheet is empty.
        /// </summary>
        public bool IsEmpty { get { return this.MinRowIndexCore == -1; } }

        /// <summary>
        /// Gets the range's minimum-row index (zero-based or -1 if the range is empty).
        /// </summary>
        public int MinRowIndex { get { return this.MinRowIndexCore; } }

        /// <summary>
        /// Gets the range's maximum-row index (zero-based or -1 if the range is empty).
        /// </summary>
        public int MaxRowIndex { get { return this.MaxRowIndexCore; } }

        /// <summary>
        /// Gets the range's minimum-column index (zero-based or -1 if the range is empty).
        /// </summary>
        public int MinColumnIndex { get { return this.MinColumnIndexCore; } }

        /// <summary>
        /// Gets the range's maximum-column index (zero-based or -1 if the range is empty).
        /// </summary>
        public int MaxColumnIndex { get { return this.MaxColumnIndexCore; } }
    }
}
