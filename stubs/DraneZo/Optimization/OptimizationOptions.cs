// Stand-in for the DraneZo PDF library's optimization options, applied by Document.OptimizeResources through PDFsharp.
namespace DraneZo.Optimization
{
    public class OptimizationOptions
    {
        public OptimizationOptions()
        {
            ImageCompressionOptions = new ImageCompressionOptions();
        }

        public bool AllowReusePageContent { get; set; }

        public bool LinkDuplcateStreams { get; set; }

        public bool RemoveUnusedObjects { get; set; }

        public bool RemoveUnusedStreams { get; set; }

        public bool RemovePrivateInfo { get; set; }

        public bool SubsetFonts { get; set; }

        public bool UnembedFonts { get; set; }

        public ImageCompressionOptions ImageCompressionOptions { get; private set; }
    }

    /// <summary>
    /// JPEG images are re-encoded at ImageQuality (1-100); with ResizeImages, scaled down to MaxResolution pixels per
    /// inch of page width first.
    /// </summary>
    public class ImageCompressionOptions
    {
        public ImageCompressionOptions()
        {
            ImageQuality = 100;
        }

        public bool CompressImages { get; set; }

        public int ImageQuality { get; set; }

        public int MaxResolution { get; set; }

        public bool ResizeImages { get; set; }

        public ImageCompressionVersion Version { get; set; }

        public ImageEncoding Encoding { get; set; }
    }

    public enum ImageCompressionVersion
    {
        New = 1
    }

    public enum ImageEncoding
    {
        Unchanged
    }
}
