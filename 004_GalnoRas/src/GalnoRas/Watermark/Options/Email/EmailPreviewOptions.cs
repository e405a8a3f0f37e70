using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Email
{
    /// <summary>
    /// Defines options for Email preview
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class EmailPreviewOptions : PreviewOptions
    {
        /// <summary>
        /// Default resolution
        /// </summary>
        public const float DefaultResolution = 96f;

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailPreviewOptions" /> class.
        /// </summary>
        /// <param name="createPageStream">Delegate for creating streams for page preview images.</param>
        /// <param name="releasePageStream">Delegate to release created page stream after usage.</param>
        public EmailPreviewOptions(CreatePageStream createPageStream, ReleasePageStream releasePageStream) : base(createPageStream, releasePageStream)
        {
            // The default is 96f, against 300 for diagrams and presentations and 150 for PDF.
            // DefaultResolution is a const and is compiled into callers.
            this.Resolution = DefaultResolution;
        }

        /// <summary>
        /// Gets or sets the resolution for preview.
        /// </summary>
        public float Resolution { get; set; }
    }
}
