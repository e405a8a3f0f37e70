using System.Runtime.InteropServices;

namespace GalnoRas.Search.Options
{
    /// <summary>
    /// Provides a collection of spreadsheet-specific field names.
    /// </summary>
    [ComVisible(false)]
    public static class SpreadsheetFieldNames
    {
        /// <summary>
        /// Field containing application name.
        /// </summary>
        public const string Application = "Application";

        /// <summary>
        /// Field containing application version.
        /// </summary>
        public const string ApplicationVersion = "ApplicationVersion";

        /// <summary>
        /// Field containing title of a document.
        /// </summary>
        public const string Title = "Title";

        /// <summary>
        /// Field containing subject of a document.
        /// </summary>
        public const string Subject = "Subject";

        /// <summary>
        /// Field containing comments of a document.
        /// </summary>
        public const string Comments = "Comments";

        /// <summary>
        /// Field containing keywords of a document.
        /// </summary>
        public const string Keywords = "Keywords";

        /// <summary>
        /// Field containing content status of a document.
        /// </summary>
        public const string ContentStatus = "ContentStatus";

        /// <summary>
        /// Field containing category of a document.
        /// </summary>
        public const string Category = "Category";

        /// <summary>
        /// Field containing manager of a document.
        /// </summary>
        public const string Manager = "Manager";

        /// <summary>
        /// Field containing author name of a document.
        /// </summary>
        public const string Author = "Author";

        /// <summary>
        /// Field containing last author name of a document.
        /// </summary>
        public const string LastAuthor = "LastAuthor";

        /// <summary>
        /// Field containing company of a document.
        /// </summary>
        public const string Company = "Company";

        /// <summary>
        /// Field containing hyperlink base of a document.
        /// </summary>
        public const string HyperlinkBase = "HyperlinkBase";

        /// <summary>
        /// Field containing created time of a document.
        /// </summary>
        public const string CreatedTime = "CreatedTime";

        /// <summary>
        /// Field containing last saved time of a document.
        /// </summary>
        public const string LastSavedTime = "LastSavedTime";

        /// <summary>
        /// Field containing last printed time of a document.
        /// </summary>
        public const string LastPrintedTime = "LastPrintedTime";
    }
}
