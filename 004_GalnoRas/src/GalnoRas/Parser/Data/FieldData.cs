namespace GalnoRas.Parser.Data
{
	/// <summary>
	/// Represents an extracted field.
	/// </summary>
	/// <remarks>
	/// <p>This class is not intended to be used directly.</p>
	/// </remarks>
	[System.Runtime.InteropServices.ComVisible(false)]
    public sealed class FieldData
    {
        /// <summary>
        /// Gets the name of the field.
        /// </summary>
        public string Name
        {
            get { return m_name; }
            private set { m_name = value; }
        }

        /// <summary>
        /// Gets the index of the page on which field has been found starting with 0.
        /// </summary>
        public int PageIndex 
        {
            // Derived on each read from the page area's page rather than stored. PageArea is never
            // null because the constructor requires it.
            get { return this.PageArea.Page.Index; }
        }

        /// <summary>
        /// Gets the area of the page at which field has been found.
        /// </summary>
        public PageArea PageArea
        {
            get { return m_pageArea; }
            private set { m_pageArea = value; }
        }

        /// <summary>
        /// Represents the value for the field in string
        /// </summary>
        public string Text
        {
            get
            {
                // Only text areas carry text. Any other kind of area gives null.
                if (this.PageArea is PageTextArea)
                {
                    return (this.PageArea as PageTextArea).Text;
                }
                return null;
            }
        }

        /// <summary>
        /// Linked field to the current one.
        /// </summary>        
        public FieldData LinkedField
        {
            get { return m_linkedDataField; }
            private set { m_linkedDataField = value; }
        }

        /// <summary>
        /// Gets a value indicating whether to use upper case characters in getting the field by name.
        /// </summary>
        public bool UseUpperCaseName
        {
            get { return m_useUpperCaseName; }
            private set { m_useUpperCaseName = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldData"/> class.
        /// </summary>
        /// <param name="name">
        /// The field name.
        /// </param>
        /// <param name="pageArea">
        /// The page area of page at which field has been found.
        /// </param>
        /// <param name="linkedDataField">
        /// The linked field to the current one.
        /// </param>
        /// <param name="useUpperCaseName">
        /// The value indicating whether the field name is stored in upper case.
        /// </param>
        public FieldData(
			string name,
			PageArea pageArea,
			FieldData linkedDataField,
            bool useUpperCaseName)
        {
            // A non-empty name is required, and DocumentData relies on it when it builds its name
            // map. The linked field may be null.
            if (string.IsNullOrEmpty(name))
            {
                throw new global::System.ArgumentException("name");
            }
            if (pageArea == null)
            {
                throw new global::System.ArgumentNullException("pageArea");
            }

            // With the flag set, "Total" is stored as "TOTAL" using the invariant culture. The
            // flag records which form Name holds.
            this.Name = useUpperCaseName ? name.ToUpperInvariant() : name;
            this.PageArea = pageArea;
            this.LinkedField = linkedDataField;
            this.UseUpperCaseName = useUpperCaseName;
        }

        private string m_name;
        private PageArea m_pageArea;
        private FieldData m_linkedDataField;
        private bool m_useUpperCaseName;
	}
}
