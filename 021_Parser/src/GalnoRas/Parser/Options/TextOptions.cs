namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Specifies configuration options for extracting text from document.
    /// </summary>
    public sealed class TextOptions
    {
        private bool useRawModeIfPossible;
        private bool useOcr;
        private OcrOptions ocrOptions;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextOptions"/> class.
        /// </summary>
        /// <param name="useRawModeIfPossible">Specifies whether text should be extracted as raw data if possible.</param>
        /// <param name="useOcr">Specifies whether optical text recognition (OCR) should be used to extract text if possible. If <c>true</c> <see cref="OcrOptions"/> should be specified.</param>
        /// <param name="ocrOptions">Specifies options to configure OCR export. Should be defined if <paramref name="useOcr" /> is <c>true</c>.</param>
        /// <seealso cref="OcrOptions" />
        /// <seealso cref="GalnoRas.Parser.Options.SearchOptions" />
        public TextOptions(bool useRawModeIfPossible, bool useOcr, OcrOptions ocrOptions)
        {
            this.UseRawModeIfPossible = useRawModeIfPossible;
            this.UseOcr = useOcr;
            // Null is accepted here; ToTextSettings makes up for it at call time.
            this.OcrOptions = ocrOptions;
        }

        /// <summary>
        /// Builds the per-page settings; pageNumber goes to the OCR request and to any default
        /// OcrOptions built here.
        /// </summary>
        internal FlagsState ToTextSettings(int pageNumber)
        {
            // With no OcrOptions set, a default is built for the requested page so ToPageRequest
            // always has a target; it is not stored back on this instance.
            OcrOptions oo = this.OcrOptions == null ? new OcrOptions(new PagePreviewOptions(pageNumber)) : this.OcrOptions;
            // UseOcr is passed through even when OcrOptions is null, so OCR can run with the
            // default options built just above.
            return new FlagsState(
                this.UseRawModeIfPossible,
                this.UseOcr,
                oo.ToPageRequest(pageNumber));
        }

        /// <summary>
        /// Gets value indicating whether text should be extracted as raw data if possible.
        /// </summary>
        public bool UseRawModeIfPossible
        {
            get { return this.useRawModeIfPossible; }
            set { this.useRawModeIfPossible = value; }
        }
        /// <summary>
        /// Gets a value indicating whether optical text recognition (OCR) should be used to extract text if possible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if optical text recognition (OCR) should be used to extract text if possible; otherwise, <c>false</c>.
        /// </value>
        public bool UseOcr
        {
            get { return this.useOcr; }
            set { this.useOcr = value; }
        }
        /// <summary>
        /// Gets or sets Options to configure OCR export. Should be defined if <see cref="P:GalnoRas.Parser.Options.TextOptions.UseOcr"/> is true.
        /// </summary>
        /// <value>
        /// Options to configure OCR export.
        /// </value>
        public OcrOptions OcrOptions
        {
            get { return this.ocrOptions; }
            set { this.ocrOptions = value; }
        }
    }
}
