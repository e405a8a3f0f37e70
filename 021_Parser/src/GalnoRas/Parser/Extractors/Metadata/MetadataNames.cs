namespace GalnoRas.Parser.Extractors.Metadata
{
    /// <summary>
    /// Defines document metadata name.
    /// </summary>
    public static class MetadataNames
    {
        /// <summary>
        /// Name of the document file.
        /// </summary>
        public const string FileName = "filename";

        /// <summary>
        /// Resource location, for example Url.
        /// </summary>
        public const string Url = "url";

        /// <summary>
        /// The Mime-Type (Content-Type) of the document.
        /// </summary>
        public const string MediaType = "content-type";

        /// <summary>
        /// Media type charset, if file is text.
        /// </summary>
        public const string Encoding = "encoding";

        /// <summary>
        /// Application name used to create document.
        /// Typically contains app name instead of file name.
        /// </summary>
        public const string Application = "application";

        /// <summary>
        /// Number of the application version.
        /// </summary>
        public const string ApplicationVersion = "application-version";

        /// <summary>
        /// Template name.
        /// </summary>
        public const string Template = "template";

        /// <summary>
        /// Title of the document.
        /// </summary>
        public const string Title = "title";

        /// <summary>
        /// Document subject.
        /// </summary>
        public const string Subject = "subject";

        /// <summary>
        /// Long comments.
        /// </summary>
        public const string Comments = "comments";

        /// <summary>
        /// Associated document keywords.
        /// </summary>
        public const string Keywords = "keywords";

        /// <summary>
        /// Document status.
        /// </summary>
        public const string ContentStatus = "content-status";

        /// <summary>
        /// Category of the document.
        /// </summary>
        public const string Category = "category";

        /// <summary>
        /// Manager name.
        /// </summary>
        public const string Manager = "manager";

        /// <summary>
        /// Person who originally wrote document.
        /// </summary>
        public const string Author = "author";

        /// <summary>
        /// Last author of the document.
        /// </summary>
        public const string LastAuthor = "last-author";

        /// <summary>
        /// Name of company.
        /// </summary>
        public const string Company = "company";

        /// <summary>
        /// Hyperlink base—for relative addressing.
        /// </summary>
        public const string HyperlinkBase = "hyperlink-base";

        /// <summary>
        /// Date and time document was created.
        /// </summary>
        public const string CreatedTime = "created-time";

        /// <summary>
        /// Date and time document was last saved.
        /// </summary>
        public const string LastSavedTime = "last-saved-time";

        /// <summary>
        /// Date and time document was last printed.
        /// </summary>
        public const string LastPrintedTime = "last-printed-time";

        /// <summary>
        /// Number of edits since document was created.
        /// </summary>
        public const string RevisionNumber = "revision-number";

        /// <summary>
        /// Number of minutes active editing.
        /// </summary>
        public const string TotalEditingTime = "total-editing-time";

        /// <summary>
        /// Email sender.
        /// </summary>
        public const string EmailFrom = "email-sender";

        /// <summary>
        /// Email recipient address.
        /// </summary>
        public const string EmailTo = "email-to";

        /// <summary>
        /// Email cc recipient.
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
        /// Document published date.
        /// </summary>
        public const string PublishedDate = "published-date";

        /// <summary>
        /// Document Cyclic Redundancy Check identifier. CRC is an error-detecting code used to detect accidental changes to raw data.
        /// </summary>
        public const string Crc = "crc";
    }
}
