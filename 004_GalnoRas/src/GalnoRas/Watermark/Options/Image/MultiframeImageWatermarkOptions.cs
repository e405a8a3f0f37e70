using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Image
{
    /// <summary>
    /// Defines watermark options for Image documents.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class MultiframeImageWatermarkOptions : WatermarkOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MultiframeImageWatermarkOptions"/> class.
        /// </summary>
        public MultiframeImageWatermarkOptions()
        {
            // -1 is outside the 0-based frame range, so an unset frame can be told apart from
            // frame 0.
            this.FrameIndex = -1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiframeImageWatermarkOptions"/> class.
        /// </summary>
        public MultiframeImageWatermarkOptions(int frameIndex)
        {
            // The value is stored unchecked. Negative or out-of-range indexes are accepted here.
            this.FrameIndex = frameIndex;
        }

        /// <summary>
        /// Gets or sets frame index.
        /// </summary>
        public int FrameIndex { get; set; }
    }
}
