namespace Aspose.PSD.FileFormats.Pdf
{
    /// <summary>
    /// PDF document informations - title, author, etc.
    /// </summary>
    public class PdfDocumentInfo
    {

        /// <summary>
        /// Each field starts empty, so an unset property reads as an empty string rather than null.
        /// </summary>
        string _author = string.Empty;

        string _title = string.Empty;

        string _subject = string.Empty;

        string _keywords = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfDocumentInfo"/> class.
        /// </summary>
        public PdfDocumentInfo()
        {
        }

        /// <summary>
        /// Get or set document keywords
        /// </summary>
        public string Keywords
        {
            get
            {
                return (this._keywords);
            }
            set
            {
                // Stored as given. Assigning null makes the property read null.
                this._keywords = value;
            }
        }

        /// <summary>
        /// Get or set document title
        /// </summary>
        public string Title
        {
            get
            {
                return (this._title);
            }
            set
            {
                this._title = value;
            }
        }

        /// <summary>
        /// Get or set document author
        /// </summary>
        public string Author
        {
            get
            {
                return (this._author);
            }
            set
            {
                this._author = value;
            }
        }

        /// <summary>
        /// Get or set document subject
        /// </summary>
        public string Subject
        {
            get
            {
                return (this._subject);
            }
            set
            {
                this._subject = value;
            }
        }

    }
}
