/*
 * Groups the search-scope settings for six document families: spreadsheet, diagram, presentation,
 * word processing, PDF and email. Each setting is a separate enum held in a plain field behind a
 * read-write property. The constructor sets every one of them to its All member, and callers
 * change a family by assigning another member. The setters store values without checking them.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search.Objects
{
    [ComVisible(false)]
    public class SearchableObjects
    {
        /// <summary>
        /// The backing fields are hidden from the debugger view, so inspect the public properties
        /// instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SpreadsheetSearchableObjects spreadsheetSearchableObjects;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DiagramSearchableObjects diagramSearchableObjects;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PresentationSearchableObjects presentationSearchableObjects;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private WordProcessingSearchableObjects wordProcessingSearchableObjects;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PdfSearchableObjects pdfSearchableObjects;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EmailSearchableObjects emailSearchableObjects;
        /// <summary>
        /// Assigns through the properties rather than the fields; because the setters only store
        /// the value, the effect is the same as setting the fields directly.
        /// </summary>
        public SearchableObjects()
        {
            SpreadsheetSearchableObjects = SpreadsheetSearchableObjects.All;
            DiagramSearchableObjects = DiagramSearchableObjects.All;
            PresentationSearchableObjects = PresentationSearchableObjects.All;
            WordProcessingSearchableObjects = WordProcessingSearchableObjects.All;
            PdfSearchableObjects = PdfSearchableObjects.All;
            EmailSearchableObjects = EmailSearchableObjects.All;
        }
        public SpreadsheetSearchableObjects SpreadsheetSearchableObjects
        {
            get
            {
                return spreadsheetSearchableObjects;
            }
            set
            {
                spreadsheetSearchableObjects = value;
            }
        }
        public DiagramSearchableObjects DiagramSearchableObjects
        {
            get
            {
                return diagramSearchableObjects;
            }
            set
            {
                diagramSearchableObjects = value;
            }
        }
        public PresentationSearchableObjects PresentationSearchableObjects
        {
            get
            {
                return presentationSearchableObjects;
            }
            set
            {
                presentationSearchableObjects = value;
            }
        }
        public WordProcessingSearchableObjects WordProcessingSearchableObjects
        {
            get
            {
                return wordProcessingSearchableObjects;
            }
            set
            {
                wordProcessingSearchableObjects = value;
            }
        }
        public PdfSearchableObjects PdfSearchableObjects
        {
            get
            {
                return pdfSearchableObjects;
            }
            set
            {
                pdfSearchableObjects = value;
            }
        }
        public EmailSearchableObjects EmailSearchableObjects
        {
            get
            {
                return emailSearchableObjects;
            }
            set
            {
                emailSearchableObjects = value;
            }
        }
    }
}
