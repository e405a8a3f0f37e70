using System;
using System.Text;

namespace GalnoRas.Parser.Legacy.Extractors.Metadata
{
    /// <summary>
    /// Common metadata properties.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public static class MetadataNames
    {
        /// <summary>
        /// Local file name.
        /// </summary>
        public const string FileName = "filename";

        /// <summary>
        /// Url of a file
        /// </summary>
        public const string Url = "url";

        /// <summary>
        /// MIME type.
        /// </summary>
        public const string MediaType = "content-type";

        /// <summary>
        /// Encoding.
        /// </summary>
        public const string Encoding = "encoding";

        /// <summary>
        /// The name of the application.
        /// </summary>
        public const string Application = "application";

        /// <summary>
        /// The version of the application.
        /// </summary>
        public const string ApplicationVersion = "application-version";
        
        /// <summary>
        /// Word template.
        /// </summary>
        public const string Template = "template";
        
        /// <summary>
        /// Document title.
        /// </summary>
        public const string Title = "title";

        /// <summary>
        /// Document subject.
        /// </summary>
        public const string Subject = "subject";
                
        /// <summary>
        /// Document comments.
        /// </summary>
        public const string Comments = "comments";

        /// <summary>
        /// Document keywords.
        /// </summary>
        public const string Keywords = "keywords";

        /// <summary>
        /// Document content status.
        /// </summary>
        public const string ContentStatus = "content-status";

        /// <summary>
        /// Document category.
        /// </summary>
        public const string Category = "category";

        /// <summary>
        /// Document manager.
        /// </summary>
        public const string Manager = "manager";

        /// <summary>
        /// Document author.
        /// </summary>
        public const string Author = "author";

        /// <summary>
        /// Last document author.
        /// </summary>
        public const string LastAuthor = "last-author";

        /// <summary>
        /// Company.
        /// </summary>
        public const string Company = "company";

        /// <summary>
        /// HyperlinkBase.
        /// </summary>
        public const string HyperlinkBase = "hyperlink-base";

        /// <summary>
        /// Creation time.
        /// </summary>
        public const string CreatedTime = "created-time";

        /// <summary>
        /// Last time document was saved.
        /// </summary>
        public const string LastSavedTime = "last-saved-time";

        /// <summary>
        /// Last time document was printed.
        /// </summary>
        public const string LastPrintedTime = "last-printed-time";

        /// <summary>
        /// Revision number.
        /// </summary>
        public const string RevisionNumber = "revision-number";

        /// <summary>
        /// Total editing time in minutes.
        /// </summary>
        public const string TotalEditingTime = "total-editing-time";

        /// <summary>
        /// Email sender.
        /// </summary>
        public const string EmailFrom = "email-sender";

        /// <summary>
        /// Email recipient.
        /// </summary>
        public const string EmailTo = "email-to";

        /// <summary>
        /// Email cc.
        /// </summary>
        public const string EmailCC = "email-cc";

        /// <summary>
        /// Document description.
        /// </summary>
        public const string Description = "description";

        /// <summary>
        /// Document language.
        /// </summary>
        public const string Language = "language";

        /// <summary>
        /// Document copyrights.
        /// </summary>
        public const string Copyrights = "copyrights";

        /// <summary>
        /// Document publisher.
        /// </summary>
        public const string Publisher = "publisher";

        /// <summary>
        /// Document publishing date.
        /// </summary>
        public const string PublishedDate = "published-date";

        /// <summary>
        /// Document crc.
        /// </summary>
        public const string Crc = "crc";
    }
}
