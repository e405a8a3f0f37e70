#pragma warning disable 1591

using System;

namespace GalnoRas.Parser.Data
{
    /// <summary>
    /// Document field data.
    /// </summary>
    public sealed class FieldData
    {
        private string name;
        private PageArea pageArea;
        private FieldData linkedDataField;
        private bool useUpperCaseName;

        /// <summary>
        /// The name and the page area are both required, and the linked field may be null. With
        /// useUpperCaseName the name is stored in upper invariant form, so "total" becomes "TOTAL".
        /// </summary>
        public FieldData(String name, PageArea pageArea, FieldData linkedDataField, bool useUpperCaseName)
        {
            if (String.IsNullOrEmpty(name))
                throw new ArgumentException("Template field name is not specified.");
            if (pageArea == null)
                throw new ArgumentNullException("pageArea");

            Name = useUpperCaseName ? name.ToUpperInvariant() : name;
            this.PageArea = pageArea;
            LinkedField = linkedDataField;
            UseUpperCaseName = useUpperCaseName;
        }

        /// <summary>
        /// Gets field name.
        /// </summary>
        /// <value>
        /// Field name.
        /// </value>
        public string Name
        {
            get { return this.name; }
            private set { this.name = value; }
        }

        /// <summary>
        /// Gets 0-based page index where the field was found.
        /// </summary>
        /// <value>
        /// 0-based page index where the field was found.
        /// </value>
        public int PageIndex
        {
            // Read from the page area's page on every call, not stored.
            get { return this.PageArea.Page.Index; }
        }

        /// <summary>
        /// Gets page area where field was found.
        /// </summary>
        /// <value>
        /// Page area where field was found.
        /// </value>
        public PageArea PageArea
        {
            get { return this.pageArea; }
            private set { this.pageArea = value; }
        }

        /// <summary>
        /// Gets recognized text if recognition is supported.
        /// </summary>
        /// <value>
        /// Recognized text if recognition is supported.
        /// </value>
        public string Text
        {
            get
            {
                // Only text areas have text. Any other kind of area gives null.
                if (this.PageArea is PageTextArea)
                    return (this.PageArea as PageTextArea).Text;
                return null;
            }
        }

        /// <summary>
        /// Gets linked field if present.
        /// </summary>
        /// <value>
        /// Linked field.
        /// </value>
        public FieldData LinkedField
        {
            get { return this.linkedDataField; }
            private set { this.linkedDataField = value; }
        }

        /// <summary>
        /// Gets a value indicating whether use upper case names
        /// </summary>
        /// <value>
        /// True if upper case names is used
        /// </value>
        public bool UseUpperCaseName
        {
            get { return useUpperCaseName; }
            private set { useUpperCaseName = value; }
        }
    }
}
