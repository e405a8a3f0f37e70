using System.Runtime.InteropServices;

namespace GalnoRas.Search.Options
{
    /// <summary>
    /// Provides a collection of ePUB-specific field names.
    /// </summary>
    [ComVisible(false)]
    public static class EpubFieldNames
    {
        /// <summary>
        /// Field containing Title of a document.
        /// </summary>
        public const string Title = "Title";

        /// <summary>
        /// Field containing Subject of a document.
        /// </summary>
        public const string Subject = "Subject";

        /// <summary>
        /// Field containing Author of a document.
        /// </summary>
        public const string Author = "Author";

        /// <summary>
        /// Field containing Description of a document.
        /// </summary>
        public const string Description = "Description";

        /// <summary>
        /// Field containing Language of a document.
        /// </summary>
        public const string Language = "Language";

        /// <summary>
        /// Field containing Copyrights of a document.
        /// </summary>
        public const string Copyrights = "Copyrights";

        /// <summary>
        /// Field containing Publisher of a document.
        /// </summary>
        public const string Publisher = "Publisher";

        /// <summary>
        /// Field containing PublishedDate of a document.
        /// </summary>
        public const string PublishedDate = "PublishedDate";
    }
}
