using System.Runtime.InteropServices;
using System.IO;

namespace GalnoRas.Metadata.Options
{
    /// <summary>
    /// Represents preview options.
    /// </summary>
    [ComVisible(false)]
    public class PreviewOptions
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="PreviewOptions"/> class.
		/// </summary>
		/// <param name="createPageStream">The callback function that creates output streams
		/// for docuement pages when a preview is generated. This callback function must be
		/// provided because only you know where to store document pages
		/// (in a ZIP archive, subfolder etc.)</param>
		public PreviewOptions(CreatePageStream createPageStream)
			: this()
		{
			// This form leaves ReleasePageStream null.
			this.CreatePageStream = createPageStream;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PreviewOptions"/> class.
		/// </summary>
		/// <param name="createPageStream">The callback function that creates output streams
		/// for docuement pages when a preview is generated. This callback function must be
		/// provided because only you know where to store document pages
		/// (in a ZIP archive, subfolder etc.)</param>
		/// <param name="releasePageStream">The callback function that is used to release allocated
		/// page resources when a preview is generated.</param>
		public PreviewOptions(CreatePageStream createPageStream, ReleasePageStream releasePageStream)
			: this()
		{
			this.CreatePageStream = createPageStream;
			this.ReleasePageStream = releasePageStream;
		}

		/// <summary>
		/// Both public constructors chain here first, so the cache defaults are in place before the
		/// callbacks are assigned.
		/// </summary>
		private PreviewOptions()
		{
			// Path.GetTempPath is read once, when the options are created. Later changes to the
			// temp path do not reach an existing instance.
			CacheFolder = Path.GetTempPath();
            // 1073741824 bytes is 1 GiB (1024 × 1024 × 1024). The properties are int, so the
            // largest allowed value is 2147483647, one byte under 2 GiB.
            MaxDiskSpaceForCache = 1073741824;
            // Width, Height and Resolution stay 0, PageNumbers stays null, and PreviewFormat
            // starts as PNG, the enum's zero value.
            MaxMemoryForCache = 1073741824;
		}

		/// <summary>
		/// Gets or sets a one-time access cache folder.
		/// </summary>
		public string CacheFolder { get; set; }

        /// <summary>
        /// Gets or sets max disk space for cache in bytes.
        /// </summary>
        public int MaxDiskSpaceForCache { get; set; }

        /// <summary>
        /// Gets or sets max memory for cache in bytes.
        /// </summary>
        public int MaxMemoryForCache { get; set; }

        /// <summary>
        /// Gets or sets width of preview image.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets height of preview image.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets set of pages which should be rendered
        /// </summary>
        public int[] PageNumbers { get; set; }

        /// <summary>
        /// Gets or sets format of preview.
        /// </summary>
        public PreviewFormats PreviewFormat { get; set; }

        /// <summary>
        /// Gets or sets gets or sets function that creates output streams for document pages when a preview is generated. 
        /// </summary>
        public CreatePageStream CreatePageStream { get; set; }

        /// <summary>
        /// Gets or sets function that is used to release allocated memory when a preview is generated. 
        /// </summary>
        public ReleasePageStream ReleasePageStream { get; set; }

        /// <summary>
        /// Gets or sets resolution of preview.
        /// </summary>
        public int Resolution { get; set; }

        /// <summary>
        /// Represents file formats of preview.
        /// </summary>
        public enum PreviewFormats
        {
            /// <summary>
            /// Represents PNG file format.
            /// </summary>
            PNG,

            /// <summary>
            /// Represents JPEG file format.
            /// </summary>
            JPEG,

            /// <summary>
            /// Represents BMP file format.
            /// </summary>
            BMP
        }
    }
}
