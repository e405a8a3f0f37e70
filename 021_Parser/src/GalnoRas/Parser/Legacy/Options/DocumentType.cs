using System;

namespace GalnoRas.Parser.Legacy.Options
{
    /// <summary>
    /// Document type.
    /// </summary>
    [Obsolete("This enum is obsolete and will be available till January 2020 (v20.1)")]
    public enum DocumentType
    {
        /// <summary>
        /// Word processing document.
        /// </summary>
        WordProcessing,

        /// <summary>
        /// Spreadsheet document.
        /// </summary>
        Spreadsheet,

        /// <summary>
        /// Presentation document.
        /// </summary>
        Presentation,

        /// <summary>
        /// Email or message document. Outlook, internet mail, etc.
        /// </summary>
        Email,

        /// <summary>
        /// Portable Document Format (PDF).
        /// </summary>
        Pdf,

        /// <summary>
        /// Markup document. Web pages (html, htm, mhtml), xml files (rss, atom, sitemap), etc.
        /// </summary>
        Markup,

        /// <summary>
        /// Electronic book format (epub, fb2, chm).
        /// </summary>
        Ebook,

        /// <summary>
        /// OneNote, Evernote and other note documents.
        /// </summary>
        Note,

        /// <summary>
        /// Zip, rar, 7z, tar and other archives.
        /// </summary>
        Archive
    }
}
