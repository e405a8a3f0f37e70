using GalnoRas.Parser.Data;

namespace GalnoRas.Parser.Options
{
    using Rectangle = GalnoRas.Parser.Data.Rectangle;

    /// <summary>
    /// Represents options used in OCR internal conversion
    /// </summary>
    public class OcrOptions
    {
        #region FIELDS

        private Rectangle rectangle;
        private OcrEventHandler eventHandler;
        private PagePreviewOptions pagePreviewOptions;
        private bool useSpellChecker;
        private Language language;

        #endregion

        /// <summary>
        /// Creates OcrOptions
        /// </summary>
        /// <param name="rectangle">Area of parsing operation</param>
        /// <param name="handler">OCR event handler for warnings  during OCR operation.</param>
        public OcrOptions(Rectangle rectangle, OcrEventHandler handler)
        {
            // English is the default when no language is passed; the five-argument constructor
            // takes the caller's language instead.
            this.Language = Language.Eng;
            Rectangle = rectangle;
            Handler = handler;
        }

        /// <summary>
        /// Creates OcrOptions
        /// </summary>
        /// <param name="rectangle">Area of parsing operation</param>
        /// <param name="handler">OCR event handler for warnings  during OCR operation.</param>
        /// <param name="pagePreviewOptions">Page preview options</param>
        /// <param name="useSpellCheker">Use sepll checker to correct OCR conversion result</param>
        public OcrOptions(Rectangle rectangle, OcrEventHandler handler, PagePreviewOptions pagePreviewOptions,
            bool useSpellCheker)
        {
            // Same English default as the two-argument constructor.
            this.Language = Language.Eng;
            Rectangle = rectangle;
            Handler = handler;
            this.PagePreviewOptions = pagePreviewOptions;
            UseSpellChecker = useSpellCheker;
        }

        /// <summary>
        /// Creates OcrOptions
        /// </summary>
        /// <param name="rectangle">Area of parsing operation</param>
        /// <param name="handler">OCR event handler for warnings  during OCR operation.</param>
        /// <param name="pagePreviewOptions">Page preview options</param>
        /// <param name="useSpellCheker">Use sepll checker to correct OCR conversion result</param>
        /// <param name="language">OCR language</param>
        public OcrOptions(Rectangle rectangle, OcrEventHandler handler, PagePreviewOptions pagePreviewOptions,
            bool useSpellCheker, Language language)
        {
            // No default language here; the passed value is used as is.
            Rectangle = rectangle;
            Handler = handler;
            this.PagePreviewOptions = pagePreviewOptions;
            UseSpellChecker = useSpellCheker;
            this.Language = language;
        }

        internal OcrOptionsBuilder ToPageRequest(int pageIndex)
        {
            // With no preview options the page index fills the second argument, whose slot holds
            // the DPI when built from PagePreviewOptions, so for page 3 the settings get 3 there.
            var previewOptions = PagePreviewOptions == null
                ? new PagePreviewSettings(PagePreviewFormat.Auto, pageIndex)
                : PagePreviewOptions.ToRenderOptions();
            // Handler and rectangle are passed through unchanged, so a null handler or rectangle
            // reaches the builder as null.
            return new OcrOptionsBuilder(this.Rectangle, this.Handler, previewOptions, this.UseSpellChecker, this.Language);
        }

        /// <summary>
        /// Area of parsing operation
        /// </summary>
        public Rectangle Rectangle
        {
            get => rectangle;
            set => rectangle = value;
        }

        /// <summary>
        /// OCR event handler for warnings  during OCR operation.
        /// </summary>
        public OcrEventHandler Handler
        {
            get => eventHandler;
            set => eventHandler = value;
        }

        /// <summary>
        /// Page preview options
        /// </summary>
        public PagePreviewOptions PagePreviewOptions
        {
            get => pagePreviewOptions;
            set => pagePreviewOptions = value;
        }

        /// <summary>
        /// Use spell checker to correct OCR conversion result
        /// </summary>
        public bool UseSpellChecker
        {
            get => useSpellChecker;
            set => useSpellChecker = value;
        }

        /// <summary>
        /// OCR language
        /// </summary>
        public Language Language
        {
            get => language;
            set => language = value;
        }


    }
}
