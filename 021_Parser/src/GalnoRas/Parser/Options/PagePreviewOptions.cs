namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents options used in PreviewPage/PreviewPages
    /// </summary>
    public sealed class PagePreviewOptions
    {
        /// <summary>
        /// Constant DEFAULT_DPI
        /// </summary>
        public const int DEFAULT_DPI = 72;

        /// <summary>
        /// Kept as set; no validation of format or DPI is done in this class.
        /// </summary>
        private PagePreviewFormat format;
        private int dpi;

        /// <summary>
        /// Creates PreviewOptions
        /// </summary>
        /// <param name="format">Preview format</param>
        /// <param name="dpi">Preview DPI</param>
        public PagePreviewOptions(PagePreviewFormat format, int dpi)
        {
            Format = format;
            Dpi = dpi;
        }

        internal PagePreviewSettings ToRenderOptions()
        {
            // Copies the current format and DPI, so later changes to this object do not reach
            // settings already built.
            return new PagePreviewSettings(Format, Dpi);
        }

        /// <summary>
        /// Gets format of page preview
        /// </summary>
        public PagePreviewFormat Format
        {
            get => format;
            set => format = value;
        }

        /// <summary>
        /// Gets the DPI of rectangle and tolerance
        /// </summary>
        public int Dpi
        {
            get => dpi;
            set => dpi = value;
        }

        /// <summary>
        /// Gets scaling factor corresponding to requested DPI
        /// </summary>
        public double ScaleFactor => Dpi / (double)DEFAULT_DPI;
    }
}
