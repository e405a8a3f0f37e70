namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Defines a group of related file types.
    /// </summary>
    public enum FileFormat
    {
        /// <summary>
        /// Unknown group.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Word processing documents.
        /// </summary>
        WordProcessing = 1,

        /// <summary>
        /// Spreadsheets.
        /// </summary>
        Spreadsheet = 2,

        /// <summary>
        /// Presentations.
        /// </summary>
        Presentation = 3,

        /// <summary>
        /// Email messages and folders.
        /// </summary>
        Email = 4,

        /// <summary>
        /// PDF documents.
        /// </summary>
        Pdf = 5,

        /// <summary>
        /// Web pages.
        /// </summary>
        Markup = 6,

        /// <summary>
        /// Electronic books.
        /// </summary>
        Ebook = 7,

        /// <summary>
        /// Notebooks.
        /// </summary>
        Note = 8,

        /// <summary>
        /// Archives.
        /// </summary>
        Archive = 9,

        /// <summary>
        /// Databases.
        /// </summary>
        Database = 10,

        /// <summary>
        /// Images.
        /// </summary>
        Image = 11
    }
}
