namespace GalnoRas.Parser.Data
{
    /// <summary>
    /// Represents worksheet information.
    /// </summary>
    public sealed class WorksheetInfo
    {
        private readonly int IndexCore;

        private readonly string NameCore;

        private readonly WorksheetRange RangeCore;

        /// <summary>
        /// Initializes new instance of <see cref="T:GalnoRas.Parser.Data.WorksheetInfo" />.
        /// </summary>
        /// <param name="index">Worksheet index.</param>
        /// <param name="name">Worksheet name.</param>
        /// <param name="range">The range of cells containing data. It is calculated based on text content of cells.</param>
        public WorksheetInfo(int index, string name, WorksheetRange range)
        {
            // The index must be zero-based; a null name is allowed and kept as null.
            if (index < 0)
                throw new System.ArgumentOutOfRangeException("index");
            // Range is required because IsEmpty and all the index properties delegate to it
            // without a null check.
            if (range == null)
                throw new System.ArgumentNullException("range");
            this.IndexCore = index;
            this.NameCore = name;
            this.RangeCore = range;
        }

        /// <summary>
        /// Gets a value indicating whether this worksheet is empty.
        /// </summary>
        public bool IsEmpty { get { return this.RangeCore.IsEmpty; } }

        /// <summary>
        /// Gets the worksheet index.
        /// </summary>
        public int Index { get { return this.IndexCore; } }

        /// <summary>
        /// Gets the range's minimum-row index (zero-based or -1 if the range is empty).
        /// </summary>
        public int MinRowIndex { get { return this.RangeCore.MinRowIndex; } }

        /// <summary>
        /// Gets the range's maximum-row index (zero-based or -1 if the range is empty).
        /// </summary>
        public int MaxRowIndex { get { return this.RangeCore.MaxRowIndex; } }

        /// <summary>
        /// Gets the range's minimum-column index (zero-based or -1 if the range is empty).
        /// </summary>
        public int MinColumnIndex { get { return this.RangeCore.MinColumnIndex; } }

        /// <summary>
        /// Gets the range's maximum-column index (zero-based or -1 if the range is empty).
        /// </summary>
        public int MaxColumnIndex { get { return this.RangeCore.MaxColumnIndex; } }

        /// <summary>
        /// Gets the worksheet name.
        /// </summary>
        public string Name { get { return this.NameCore; } }
    }
}
