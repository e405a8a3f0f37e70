using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Presentation
{
    /// <summary>
    /// Defines options for Presentation preview
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class PresentationPreviewOptions : PreviewOptions
    {
        /// <summary>
        /// Default resolution
        /// </summary>
        public const uint DefaultResolution = 300u;

        /// <summary>
        /// Initializes a new instance of the <see cref="PresentationPreviewOptions" /> class.
        /// </summary>
        /// <param name="createPageStream">Delegate for creating streams for page preview images.</param>
        /// <param name="releasePageStream">Delegate to release created page stream after usage.</param>
        public PresentationPreviewOptions(CreatePageStream createPageStream, ReleasePageStream releasePageStream) : base(createPageStream, releasePageStream)
        {
            // The default is 300 and the type is uint, so a negative resolution cannot be set. The
            // const is compiled into callers.
            this.Resolution = DefaultResolution;
        }

        /// <summary>
        /// Gets or sets the resolution for preview.
        /// </summary>
        public uint Resolution { get; set; }
    }
}
