namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Represents the options of textual documents.
    /// </summary>
    public class TextOptions
    {
        private int maxCharsPerRow;
        private int maxRowsPerPage;

        /// <summary>
        /// Represents the constructor for <c>TextOptions</c> object.
        /// </summary>
        public TextOptions()
        {
            // Defaults give 85 characters by 55 rows per page. The setters accept any value,
            // including 0 or negatives.
            MaxCharsPerRow = 85;
            MaxRowsPerPage = 55;
        }

        /// <summary>
        /// Gets or sets the maximum number of chars in one row.
        /// </summary>
        public int MaxCharsPerRow
        {
            get { return this.maxCharsPerRow; }
            set { this.maxCharsPerRow = value; }
        }

        /// <summary>
        /// Gets or sets the maximum number of rows for one document page.
        /// </summary>
        public int MaxRowsPerPage
        {
            get { return this.maxRowsPerPage; }
            set { this.maxRowsPerPage = value; }
        }
    }
}
