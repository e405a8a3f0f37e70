using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.WordProcessing
{
    /// <summary>
    /// Represents word processing preview options.
    /// </summary>
    [ComVisible(false)]
    public class WordProcessingPreviewOptions : PreviewOptions
    {
        /// <summary>
        /// Gets or sets resolution of preview image file.
        /// </summary>
        public float Resolution { get; set; }

        /// <summary>
        /// As a float const, this value is copied into the calling assemblies. A change there needs
        /// recompilation to take effect.
        /// </summary>
        public const float DefaultResolution = 96f;
        /// <summary>
        /// Initializes a new instance of the <see cref="WordProcessingPreviewOptions" /> class.
        /// </summary>
        public WordProcessingPreviewOptions(CreatePageStream createPageStream, ReleasePageStream releasePageStream)
            : base(createPageStream, releasePageStream)
        {
            // Only this constructor exists, so Resolution always starts at 96 unless it is changed
            // later.
            this.Resolution = DefaultResolution;
        }
    }
}
