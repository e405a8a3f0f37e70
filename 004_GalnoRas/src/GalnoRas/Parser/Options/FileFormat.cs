using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents parsable file formats.
    /// </summary>
    [ComVisible(false)]
    public enum FileFormat
    {
        /// <summary>
        /// Unknown file format.
        /// </summary>
        Unknown,

        /// <summary>
        /// Word Processing, e.g. DOCX, RTF, ODT.
        /// </summary>
        WordProcessing,

        /// <summary>
        /// Spreadsheet, e.g. XLSX, CSV, ODS.
        /// </summary>
        Spreadsheet,

        /// <summary>
        /// Presentation, e.g. PPTX, ODP.
        /// </summary>
        Presentation,

        /// <summary>
        /// Email, e.g. MHTML, EML, OST, PST.
        /// </summary>
        Email,

        /// <summary>
        /// Portable document format.
        /// </summary>
        Pdf,

        /// <summary>
        /// Markup languages.
        /// </summary>
        Markup,

        /// <summary>
        /// Ebook, e.g. EPUB.
        /// </summary>
        Ebook,

        /// <summary>
        /// Notes, e.g. ONE.
        /// </summary>
        Note,

        /// <summary>
        /// Archive, e.g. ZIP, RAR, 7Z, TAR.
        /// </summary>
        Archive,

        /// <summary>
        /// Database, e.g. TXT, MDB, ACCDB, PRC.
        /// </summary>
        Database,

        /// <summary>
        /// Images.
        /// </summary>
        Image,
    }
}
