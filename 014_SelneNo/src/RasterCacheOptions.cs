/*
 * Adds nothing to HighDepthRasterCache; its constructor passes all three arguments to the base.
 */
using SelneNo;

internal sealed class RasterCacheOptions : HighDepthRasterCache {
    public RasterCacheOptions(RasterCachedImage a, int b, int c) : base(a, b, c) {
    }
}
