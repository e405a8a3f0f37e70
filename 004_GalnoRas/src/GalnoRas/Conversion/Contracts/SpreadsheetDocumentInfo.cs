using DOC = Aspose.Cells.Workbook;

using System.Runtime.InteropServices;
using System.Linq;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Contains information about a spreadsheets document.
    /// </summary>
    [ComVisible(false)]
    public class SpreadsheetDocumentInfo : DocumentInfo
    {
        internal SpreadsheetDocumentInfo(DOC doc, bool passwordProtected, FileType ft, long size)
            : base(ft, size)
        {
            // The page count is the value stored in the built-in properties. It is not worked out
            // from the worksheets.
            PagesCount = doc.BuiltInDocumentProperties.Pages;
            Author = doc.BuiltInDocumentProperties.Author;
            CreationDate = doc.BuiltInDocumentProperties.CreatedTime;
            Title = doc.BuiltInDocumentProperties.Title;
            // Names keep the workbook's sheet order. WorksheetsCount comes from the same
            // collection, so it always equals Worksheets.Length.
            Worksheets = doc.Worksheets.Select(ws => ws.Name).ToArray();
            WorksheetsCount = doc.Worksheets.Count;
            // The password flag comes from the caller and is not read from the workbook.
            IsPasswordProtected = passwordProtected;
        }

        /// <summary>
        /// Gets the document title set in its properties.
        /// </summary>
        /// <value>
        /// The document title.
        /// </value>
        public string Title { get; private set; }

        /// <summary>
        /// Gets array of names of the workbook worksheets.
        /// </summary>
        /// <value>
        /// The array of names of the workbook worksheets.
        /// </value>
        public string[] Worksheets { get; private set; }

        /// <summary>
        /// Gets count of worksheets.
        /// </summary>
        /// <value>
        /// The worksheets count.
        /// </value>
        public int WorksheetsCount { get; private set; }

        /// <summary>
        /// Gets the name of the author set in document properties.
        /// </summary>
        /// <value>
        /// The document author.
        /// </value>
        public string Author { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the document is password protected.
        /// </summary>
        /// <value>
        /// <c>true</c> if the document is password protected; otherwise, <c>false</c>.
        /// </value>
        public bool IsPasswordProtected { get; private set; }
    }
}
