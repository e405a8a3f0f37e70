using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options
{
    /// <summary>
    /// Represents watermarking options for preview image.
    /// </summary>
    [ComVisible(false)]
    public class PreviewOptions
    {
        /// <summary>
        /// Gets or sets page width.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets page height.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets page number that should be previewed.
        /// </summary>
        public int[] PageNumbers { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the preview formats.
        /// </summary>
        public PreviewFormats PreviewFormat { get; set; }

        /// <summary>
        /// Gets or sets a callback for creating page image stream
        /// </summary>
        public CreatePageStream CreatePageStream { get; set; }
        /// <summary>
        /// Gets or sets a callback for releasing page image stream
        /// </summary>
        public ReleasePageStream ReleasePageStream { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewOptions" /> class.
        /// </summary>
        public PreviewOptions(CreatePageStream createPageStream)
        {
            // With this overload, ReleasePageStream stays null, Width and Height stay 0,
            // PageNumbers stays null and PreviewFormat stays PNG.
            this.CreatePageStream = createPageStream;
        }

        /// <summary>
        /// Use this overload when page streams need an explicit release callback.
        /// </summary>
        public PreviewOptions (CreatePageStream createPageStream, ReleasePageStream releasePageStream)
        {
            this.CreatePageStream = createPageStream;
            this.ReleasePageStream = releasePageStream;
        }

        /// <summary>
        /// PNG is the default format only because it is the first member, value 0. Reordering the
        /// members changes the default.
        /// </summary>
        public enum PreviewFormats
        {
            PNG,
            JPEG,
            BMP
        }
    }
}
