using SelneNo.Watermark.Methods;
using SelneNo.Watermark.Options;
using SelneNo.Watermark.Utils;

namespace SelneNo.Watermark
{
    /// <summary>
    /// Class WatermarkRemover.
    /// </summary>
    public static class WatermarkRemover
    {
        /// <summary>
        /// Paints over.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <param name="options">Options.</param>
        /// <returns>RasterImage.</returns>
        public static RasterImage PaintOver(RasterImage source, WatermarkOptions options)
        {
            // Passes both arguments straight on. This method checks neither the source image nor
            // the options.
            return PaintingUtils.PaintOver(source, options);
        }
    }
}
