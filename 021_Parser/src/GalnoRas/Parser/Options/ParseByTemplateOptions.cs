namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents options used in ParseByTemplate
    /// </summary>
    public class ParseByTemplateOptions
    {
        private int pageIndex;
        private bool useOcr;
        private OcrOptions ocrOptions;

        /// <summary>
        /// Create ParseByTemplateOptions
        /// </summary>
        /// <param name="pageIndex">Page index used in parse  by template</param>
        /// <param name="useOcr">Use OCR</param>
        /// <param name="ocrOptions">Options used in OCR internal conversion</param>
        public ParseByTemplateOptions(int pageIndex, bool useOcr, OcrOptions ocrOptions)
        {
            // This stored index, not the argument to ToParseRequest, is the page passed to the
            // extraction request.
            PageIndex = pageIndex;
            UseOcr = useOcr;
            this.OcrOptions = ocrOptions;
        }

        internal ExtractionOptions ToParseRequest(int pageIndex)
        {
            // Null OcrOptions falls back to defaults with English, no rectangle and no handler.
            var ocrOptions = (this.OcrOptions == null) ? new OcrOptions(null, null) : this.OcrOptions;;
            // The method argument reaches only the OCR page request; PageIndex chooses the
            // extraction page.
            return new ExtractionOptions(PageIndex, UseOcr, ocrOptions.ToPageRequest(pageIndex));
        }

        /// <summary>
        /// Gets and sets page index used in parse  by template
        /// </summary>
        public int PageIndex
        {
            get => pageIndex;
            set => pageIndex = value;
        }

        /// <summary>
        /// Gets and sets use OCR
        /// </summary>
        public bool UseOcr
        {
            get => useOcr;
            set => useOcr = value;
        }

        /// <summary>
        /// Gets and sets options used in OCR internal conversion
        /// </summary>
        public OcrOptions OcrOptions
        {
            get => ocrOptions;
            set => ocrOptions = value;
        }

    }

}
