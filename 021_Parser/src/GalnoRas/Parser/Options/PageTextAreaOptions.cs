using GalnoRas.Parser.Data;

namespace GalnoRas.Parser.Options
{
    using Rectangle = GalnoRas.Parser.Data.Rectangle;

    /// <summary>
    /// Represents options used in parsing process to find textual content.
    /// </summary>
    public sealed class PageTextAreaOptions : PageAreaOptions
    { 
        private string expression;
        private bool matchCase;
        private bool uniteSegments;
        private bool ignoreFormatting;
        private bool useOcr;
        private OcrOptions ocrOptions;

        /// <summary>
        /// Construct TextAreaOptions for extract all text
        /// </summary>
        /// <param name="useOcr">Use OCR</param>
        /// <param name="ocrOptions">Options used in OCR internal conversion</param>
        public PageTextAreaOptions(bool useOcr, OcrOptions ocrOptions)
            : this(null, false, false, false, (ocrOptions == null) ? null : ocrOptions.Rectangle)
        {
            // Expression is null and all match flags are false, so this form extracts all text in
            // the OCR rectangle.
            UseOcr = useOcr;
            // May be null; CreateArea then substitutes default OCR options.
            this.OcrOptions = ocrOptions;
        }

        /// <summary>
        /// Construct TextAreaOptions
        /// </summary>
        /// <param name="expression">Expression used to match text segment</param>
        /// <param name="matchCase">Use case sensitive match if <strong>true</strong></param>
        /// <param name="uniteSegments">Combine all matched text segments into a single and return that instead of individual text segments</param>
        /// <param name="ignoreFormatting">Use text property only to match text segments</param>
        /// <param name="rectangle">Area of the parsing operation</param>
        /// <param name="rectangleTolerance">Tolerance of the parsing operation</param>
        public PageTextAreaOptions(string expression, bool matchCase, bool uniteSegments, bool ignoreFormatting, Rectangle rectangle, double rectangleTolerance) : base(rectangle, rectangleTolerance)
        {
            // Expression is kept as given; null is allowed and used by the extract-all
            // constructor.
            this.expression = expression;
            this.matchCase = matchCase;
            this.uniteSegments = uniteSegments;
            this.ignoreFormatting = ignoreFormatting;
        }

        internal override PlacedBounds CreateArea(int pageIndex)
        {
            // A null OcrOptions is replaced by defaults with no rectangle or handler, so an OCR
            // request is always built even when UseOcr is false.
            var options = this.OcrOptions == null ? new OcrOptions(null, null).ToPageRequest(pageIndex) : this.OcrOptions.ToPageRequest(pageIndex);
            // The page index only affects the OCR request; the search area uses the rectangle and
            // tolerance stored here.
            return new RegionSearchOptions(this.Expression, this.MatchCase, this.UniteSegments, this.IgnoreFormatting, this.UseOcr, options, Rectangle, RectangleTolerance);
        }

        /// <summary>
        /// Gets expression used to match text segment
        /// </summary>
        public string Expression
        {
            get => expression;
            set => expression = value;
        }

        /// <summary>
        /// Gets case sensitive match if true
        /// </summary>
        public bool MatchCase
        {
            get => matchCase;
            set => matchCase = value;
        }

        /// <summary>
        /// Gets combined all matched text segment into a single and return that instead of individual text segment
        /// </summary>
        public bool UniteSegments
        {
            get => uniteSegments;
            set => uniteSegments = value;
        }

        /// <summary>
        /// Gets use text property only to match text segment
        /// </summary>
        public bool IgnoreFormatting
        {
            get => ignoreFormatting;
            set => ignoreFormatting = value;
        }

        /// <summary>
        /// Gets use OCR
        /// </summary>
        public bool UseOcr
        {
            get => useOcr;
            set => useOcr = value;
        }

        /// <summary>
        /// Gets options used in OCR internal conversion
        /// </summary>
        public OcrOptions OcrOptions
        {
            get => ocrOptions;
            set => ocrOptions = value;
        }
    }
}
