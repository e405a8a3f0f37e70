using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Options
{
    /// <summary>
    /// Represents PreviewOptions class.
    /// </summary>
    [ComVisible(false)]
    public class PreviewOptions
    {
        /// <summary>
        /// Image format for preview.
        /// </summary>
        public enum PreviewFormats
        {
            /// <summary>
            /// Converting to the PNG picture format.
            /// </summary>
            PNG,

            /// <summary>
            /// Converting to the JPEG picture format
            /// </summary>
            JPEG,

            /// <summary>
            /// Converting to the BMP picture format.
            /// </summary>
            BMP
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewOptions"/> class with create page stream methods.
        /// </summary>
        /// <param name="createPageStream">The method which creates required streams.</param>
        public PreviewOptions(CreatePageStream createPageStream)
        {
            // ReleasePageStream stays null with this constructor. Width and Height stay 0,
            // PageNumbers stays null, and PreviewFormat defaults to PNG as the first enum member.
            this.CreatePageStream = createPageStream;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewOptions"/> class with create and release page stream methods.
        /// </summary>
        /// <param name="createPageStream">The method which creates required streams.</param>
        /// <param name="releasePageStream">The method which releases required streams.</param>
        public PreviewOptions(CreatePageStream createPageStream, ReleasePageStream releasePageStream)
        {
            // Neither delegate is checked for null here, and both can be replaced later through
            // their setters.
            this.CreatePageStream = createPageStream;
            // Left null, no release method is set, the same as with the single-argument
            // constructor.
            this.ReleasePageStream = releasePageStream;
        }

        /// <summary>
        /// Gets or sets the overridden with of the document page on preview.
        /// </summary>
        /// <value>The required width of the document page.</value>
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the overridden height of the document page on preview.
        /// </summary>
        /// <value>The required height of the document page.</value>
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the numbers of pages to be displayed on the preview.
        /// </summary>
        /// <value>The page numbers.</value>
        public int[] PageNumbers { get; set; }

        /// <summary>
        /// Gets or sets the output image format (PNG, JPEG or BMP).
        /// </summary>
        /// <value>
        /// The output image format.
        /// </value>
        public PreviewFormats PreviewFormat { get; set; }

        /// <summary>
        /// Gets or sets the method used for creating image streams.
        /// </summary>
        /// <value>
        /// The method for creating streams.
        /// </value>
        public CreatePageStream CreatePageStream { get; set; }

        /// <summary>
        /// Gets or sets the method used for releasing image streams.
        /// </summary>
        /// <value>
        /// The method for releasing streams.
        /// </value>
        public ReleasePageStream ReleasePageStream { get; set; }
    }
}
