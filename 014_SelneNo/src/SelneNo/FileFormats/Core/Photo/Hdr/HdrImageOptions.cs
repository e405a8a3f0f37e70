/*
 * Settings read by HdrProcessor.Process: the smoothing factor passed to each channel's ctoo call,
 * the number of sample points (zero picks a size-based default), and whether to align the images
 * first.
 */
namespace SelneNo.FileFormats.Core.Photo.Hdr
{
    public class HdrImageOptions
    {
        private int smoothFactor;
        private int sampleCount;
        private bool alignImages;

        public int SmoothFactor { get { return smoothFactor; } set { smoothFactor = value; } }
        public int SampleCount { get { return sampleCount; } set { sampleCount = value; } }
        public bool AlignImages { get { return alignImages; } set { alignImages = value; } }
    }
}
