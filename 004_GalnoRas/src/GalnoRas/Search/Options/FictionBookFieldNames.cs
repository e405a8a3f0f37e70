using System.Runtime.InteropServices;

namespace GalnoRas.Search.Options
{
    /// <summary>
    /// Provides a collection of FB2 fields names.
    /// </summary>
    [ComVisible(false)]
    public static class FictionBookFieldNames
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
        /// Field containing Keywords of a document.
        /// </summary>
        public const string Keywords = "Keywords";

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
        /// Field containing Publisher of a document.
        /// </summary>
        public const string Publisher = "Publisher";

        /// <summary>
        /// Field containing PublishedDate of a document.
        /// </summary>
        public const string PublishedDate = "PublishedDate";
    }
}
