namespace SelneNo.FileFormats.Pdf
{
    /// <summary>
    /// The document information.
    /// </summary>
    public class PdfDocumentInfo
    {
        /// <summary>The author of the document. </summary>
        private string author = string.Empty;

        /// <summary>The title of the document. </summary>
        private string title = string.Empty;

        /// <summary>The subject of the document.</summary>
        private string subject = string.Empty;

        /// <summary>Keywords associated with the document. </summary>
        private string keywords = string.Empty;

        /// <summary>
        /// Gets or sets the Keywords.
        /// </summary>
        /// <value>The Keywords.</value>
        [Serialized]
        public string Keywords
        {
            // Never null unless a caller assigns null, because the field starts as an empty
            // string.
            get
            {
                return this.keywords;
            }

            set
            {
                // The value is stored as given, with no trimming or validation, so null and empty
                // strings are kept.
                this.keywords = value;
            }
        }

        /// <summary>
        /// Gets or sets the Title.
        /// </summary>
        /// <value>The Title.</value>
        [Serialized]
        public string Title
        {
            // A new instance returns an empty string here rather than null.
            get
            {
                return this.title;
            }

            // Assigning null is accepted and stays null, which differs from the empty-string
            // default.
            set
            {
                this.title = value;
            }
        }

        /// <summary>
        /// Gets or sets the Author.
        /// </summary>
        /// <value>The Author.</value>
        [Serialized]
        public string Author
        {
            get
            {
                return this.author;
            }

            // No check on the value; whatever is assigned is what gets serialized.
            set
            {
                this.author = value;
            }
        }

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        /// <value>The subject.</value>
        [Serialized]
        public string Subject
        {
            get
            {
                return this.subject;
            }

            // Stored unchanged, like the other three fields, so empty and null stay distinct.
            set
            {
                this.subject = value;
            }
        }
    }
}
