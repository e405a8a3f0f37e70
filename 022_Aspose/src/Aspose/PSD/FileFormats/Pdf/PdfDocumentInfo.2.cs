/*
 * Holds four PDF document metadata strings (keywords, title, author and subject) behind plain
 * get/set properties, and each starts as an empty string.
 */
namespace Aspose.PSD.FileFormats.Pdf
{
    public class PdfDocumentInfo
    {
        /// <summary>
        /// Setters store whatever value they receive, including null, with no checks.
        /// </summary>
        private string author = string.Empty;
        private string title = string.Empty;
        private string subject = string.Empty;
        private string keywords = string.Empty;

        public string Keywords
        {
            get { return this.keywords; }
            set { this.keywords = value; }
        }

        public string Title
        {
            get { return this.title; }
            set { this.title = value; }
        }

        public string Author
        {
            get { return this.author; }
            set { this.author = value; }
        }

        public string Subject
        {
            get { return this.subject; }
            set { this.subject = value; }
        }
    }
}
