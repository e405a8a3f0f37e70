namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Specifies the preview options
    /// </summary>
    public class PreviewOptions
    {
        private int width;
        private int height;
        private int[] pageNumbers;
        private PreviewFormats previewFormat;
        private CreatePageStream createPageStream;
        private ReleasePageStream releasePageStream;
        private int dpi;
        private PreviewPageRender pageRender;

        /// <summary>
        /// Specifies the different preview formats.
        /// </summary>
        public enum PreviewFormats
        {
            /// <summary>
            /// Returns a png image for each page.
            /// </summary>
            PNG,
            /// <summary>
            /// Returns a jpeg image for each page.
            /// </summary>
            JPEG,
            /// <summary>
            /// Returns a bmp image for each page.
            /// </summary>
            BMP
        }

        /// <summary>
        /// Specifies the preview options
        /// </summary>
        /// <param name="createPageStream">The create page stream.</param>
        public PreviewOptions(CreatePageStream createPageStream)
        {
            // DPI defaults to 96 here, unlike the 72 default of PagePreviewOptions; no release
            // delegate is set.
            this.CreatePageStream = createPageStream;
            Dpi = 96;
        }

        /// <summary>
        /// Specifies the preview options
        /// </summary>
        /// <param name="createPageStream">The create page stream.</param>
        /// <param name="releasePageStream">The release page stream.</param>
        public PreviewOptions(CreatePageStream createPageStream, ReleasePageStream releasePageStream)
        {
            this.CreatePageStream = createPageStream;
            this.ReleasePageStream = releasePageStream;
            // Same 96 DPI default as the single-delegate constructor.
            Dpi = 96;
        }

        internal PreviewSettings BuildTileOptions()
        {
            // Passes the current values by position, so the argument order must match the
            // PreviewSettings constructor.
            return new PreviewSettings(
                Width, 
                Height, 
                PageNumbers, 
                PreviewFormat, 
                CreatePageStream, 
                ReleasePageStream, 
                Dpi,
                PreviewPageRender);
        }

        /// <summary>
        /// Gets and sets the width of the image.
        /// </summary>
        public int Width 
        {
            get => width;
            set => width = value; 
        }

        /// <summary>
        /// Gets and sets the height of the image.
        /// </summary>
        public int Height 
        {
            get => height;
            set => height = value; 
        }

        /// <summary>
        /// Gets and sets page numbers to render.
        /// </summary>
        public int[] PageNumbers 
        {
            // Null is allowed and passed through to the built settings as is.
            get => pageNumbers;
            set => pageNumbers = value;
        }

        /// <summary>
        /// Gets and sets the preview format.
        /// </summary>
        public PreviewFormats PreviewFormat 
        {
            get => previewFormat;
            set => previewFormat = value;
        }

        /// <summary>
        /// Gets and sets create page stream delegate to be called before rendering is started
        /// </summary>
        public CreatePageStream CreatePageStream 
        {
            get => createPageStream;
            set => createPageStream = value;
        }

        /// <summary>
        /// Gets and sets release page stream delegate to be called after rendering is finished and all resources have been flushed and closed.
        /// </summary>
        public ReleasePageStream ReleasePageStream 
        {
            get => releasePageStream;
            set => releasePageStream = value;
        }

        /// <summary>
        /// Gets and sets DPI
        /// </summary>
        public int Dpi
        {
            get => dpi;
            set => dpi = value;
        }

        /// <summary>
        /// Gets and sets the preview page render
        /// </summary>
        public PreviewPageRender PreviewPageRender
        {
            get => pageRender;
            set => pageRender = value;
        }

        internal bool HasValidSize()
        {
            // Both dimensions must be positive; either at zero or below counts as no explicit
            // size.
            return width > 0 && height > 0;
        }
    }
}
