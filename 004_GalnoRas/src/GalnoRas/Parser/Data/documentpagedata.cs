namespace GalnoRas.Parser.Data
{
	/// <summary>
	/// Represents a list of fields' extracted for a documents page.
	/// </summary>
	/// <remarks>
	/// <p>This class is not intended to be used directly.</p>
	/// </remarks>
	[System.Runtime.InteropServices.ComVisible(false)]
    public sealed class DocumentPageData : global::GalnoRas.Parser.Data.DocumentData
    {
        /// <summary>
        /// Gets the index of the page starting with 0.
        /// </summary>
        public int PageIndex
        {
            get { return m_pageIndex; }
            private set { m_pageIndex = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentPageData"/> class.
        /// </summary>
        /// <param name="fields">
        /// The collection of page data fields.
        /// </param>
        /// <param name="pageIndex">
        /// The index of the page starting with 0.
        /// </param>
        public DocumentPageData(System.Collections.Generic.IEnumerable<FieldData> fields, int pageIndex) : base(fields)
        {
            // Stored as given and zero-based. It is not checked against the PageIndex of the
            // fields passed in. The base constructor rejects null fields before this line runs.
            this.PageIndex = pageIndex;
        }

        private int m_pageIndex;
   }
}
