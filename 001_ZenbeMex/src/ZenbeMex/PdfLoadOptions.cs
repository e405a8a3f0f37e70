/*
 * Declares load options for PDF input that hold a starting page, a page count and an
 * image-skipping flag, along with small enums whose members have fixed numeric values. The option
 * properties only store and return their fields, with no range checks.
 */
namespace ZenbeMex
{
    public class PdfLoadOptions : LoadOptions
    {
        public PdfLoadOptions()
        {

        }

        public int PageIndex
        {
            get { return this.pageIndex; }
            set { this.pageIndex = value; }
        }

        public int PageCount
        {
            get { return this.pageCount; }
            set { this.pageCount = value; }
        }

        public bool SkipPdfImages
        {
            get { return this.skipPdfImages; }
            set { this.skipPdfImages = value; }
        }

        private int pageIndex = 0;
        private bool skipPdfImages = false;
        /// <summary>
        /// Defaults to int.MaxValue rather than 0, while pageIndex starts at 0; any int is
        /// accepted, negatives included.
        /// </summary>
        private int pageCount = int.MaxValue;

    }

    public enum ComparisonTargetType
    { 
        Current = 0,
        New = 1
    }

    public enum DocumentDirection
    {
        LeftToRight = 0,
        
        RightToLeft = 1,

        Auto = 2,
    }

    public enum EndnotePosition
    { 
        EndOfSection = 0,
        /// <summary>
        /// The values are not consecutive (0, then 3), so members must not be renumbered by
        /// position.
        /// </summary>
        EndOfDocument = 3,
    }

    public enum FootnoteNumberingRule
    {
        Continuous = 0,
        RestartSection = 1,
        RestartPage = 2,

        /// <summary>
        /// Default is an alias with the same value as Continuous, so the two compare equal.
        /// </summary>
        Default = Continuous,
    }

    public enum FootnotePosition
    {
        /// <summary>
        /// Numbering starts at 1, so default(FootnotePosition) is 0 and matches no named member.
        /// </summary>
        BottomOfPage = 1,
        BeneathText = 2,
    }

    public enum FootnoteType
    {
        // Creates footnote, which text is placed at the bottom of the page.
        Footnote = 0,

        // Creates footnote, which text is placed at the end of a section or at the end of a document.
        Endnote = 1
    }

    public enum Granularity
    {
        CharLevel = 0,
        WordLevel = 1
    }

    public enum HtmlControlType
    {
        FormField = 0,
        StructuredDocumentTag = 1,
    }

    public enum TxtLeadingSpacesOptions
    {
        ConvertToIndent = 0,
        Trim = 1,
        Preserve = 2,
    }

    public enum TxtTrailingSpacesOptions
    {
        Trim = 0,
        Preserve = 1,
    }
}
