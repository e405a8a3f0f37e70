using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Diagram
{
    /// <summary>
    /// Defines options for Diagram preview
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class DiagramPreviewOptions : PreviewOptions
    {
        /// <summary>
        /// Default resolution
        /// </summary>
        public const float DefaultResolution = 300f;

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagramPreviewOptions" /> class.
        /// </summary>
        /// <param name="createPageStream">Delegate for creating streams for page preview images.</param>
        /// <param name="releasePageStream">Delegate to release created page stream after usage.</param>
        public DiagramPreviewOptions(CreatePageStream createPageStream, ReleasePageStream releasePageStream) : base(createPageStream, releasePageStream)
        {
            // The constant is 300f. Public const values are copied into calling assemblies at
            // compile time, so changing DefaultResolution needs those callers rebuilt. The type is
            // float here, while PDF uses int and presentations use uint.
            this.Resolution = DefaultResolution;
        }

        /// <summary>
        /// Gets or sets the resolution for preview.
        /// </summary>
        public float Resolution { get; set; }

        /// <summary>
        ///  Gets or sets high quality rendering flag.
        /// </summary>
        public bool HighQualityRendering { get; set; }
    }
}
