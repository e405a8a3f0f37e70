namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Implements options for field detection.
    /// </summary>
    public sealed class AdjustmentFieldsOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AdjustmentFieldsOptions"/> class.
        /// </summary>
        public AdjustmentFieldsOptions()
        {
            this.OcrOptions = null;
            this.RequestedPageWidth = null;
            // Generated field names start with this prefix unless the caller changes it.
            this.FieldNamePrefix = "FIELD";
            // The default page is index 0, the first page.
            this.PageIndex = 0;
        }

        /// <summary>
        /// This builds recognition options from these settings. The requestedPageWidth parameter
        /// and the RequestedPageWidth property are passed on separately.
        /// </summary>
        internal RecognitionOptions BuildContext(int requestedPageWidth)
        {
            // When no OCR options are set, default OcrOptions are used, so a null value never
            // reaches ToPageRequest.
            OcrOptions libraryOcrOptions = this.OcrOptions == null ? new OcrOptions() : this.OcrOptions;
            // A null RequestedPageWidth is passed through as is, not replaced with a default.
            RecognitionOptions options = new RecognitionOptions(libraryOcrOptions.ToPageRequest(requestedPageWidth), this.RequestedPageWidth, this.FieldNamePrefix, this.PageIndex);
            return options;
        }

        /// <summary>
        /// Gets or sets OCR options.
        /// </summary>
        public OcrOptions OcrOptions { get; set; }

        /// <summary>
        /// Gets or sets requested page width.
        /// </summary>
        public double? RequestedPageWidth { get; set; }

        /// <summary>
        /// Gets or sets prefix of field names.
        /// </summary>
        public string FieldNamePrefix { get; set; }

        /// <summary>
        /// Gets or sets page index.
        /// </summary>
        public int PageIndex { get; set; }
    }
}
