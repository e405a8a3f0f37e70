using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Pdf
{
    /// <summary>
    /// Defines options for Pdf preview
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class PdfPreviewOptions : PreviewOptions
    {
        /// <summary>
        /// Default resolution
        /// </summary>
        public const int DefaultResolution = 150;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPreviewOptions" /> class.
        /// </summary>
        /// <param name="createPageStream">Delegate for creating streams for page preview images.</param>
        /// <param name="releasePageStream">Delegate to release created page stream after usage.</param>
        public PdfPreviewOptions(CreatePageStream createPageStream, ReleasePageStream releasePageStream) : base(createPageStream, releasePageStream)
        {
            // The default is 150 and the type is int, unlike the float and uint resolutions of
            // other formats.
            this.Resolution = DefaultResolution;
        }

        /// <summary>
        /// Gets or sets the resolution for preview.
        /// </summary>
        public int Resolution { get; set; }
    }
}
