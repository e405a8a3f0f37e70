/*
 * Optionally runs an image filter over a block of pixels and copies the filtered tiles back into
 * the same array. With no options set, or when no filter is found for the options, the pixels are
 * returned unchanged. Otherwise the filter is configured and given the region, its tiles are
 * copied into place, and the filter is disposed.
 */
using System.Collections.Generic;

internal abstract class LutTransformBase : ScaledResampler {

    /// <summary>
    /// Null means ApplyLookupTable passes pixels through untouched.
    /// </summary>
    private RenderOptions filterOptions;
    public LutTransformBase(int left, int top, int width, int height, IIndexWriter writer, CachedObject cache)
        : base(left, top, width, height, writer, cache)
    {

    }
    public RenderOptions GetInverseHorizontalScale() { return filterOptions; }
    public void SetLookupTable(RenderOptions options) { filterOptions = options; }
    protected int[] ApplyLookupTable(BlockRegion region, int[] pixels, ColorBuffer sourceBuffer, ColorBuffer targetBuffer) {
        if (GetInverseHorizontalScale() == null) {
            return pixels;
        }

        // Resolves the filter from the options' GetSmoothing value.
        ImageFilterBase filter = (ImageFilterBase) ContextSource.d(GetInverseHorizontalScale().GetSmoothing());
        if (filter == null) {
            return pixels;
        }

        // The filter gets the options and the region before it is asked for tiles.
        filter.lEiFd(GetOptions());
        ((ContextSource) filter).d(region);
        IEnumerable<ProcessedTile> tiles = filter.d(region, pixels);
        if (tiles == null) {
            // Falls back to kEiFd when the region call returns null.
            tiles = filter.kEiFd();
        }

        foreach (ProcessedTile tile in tiles) {
            var tileRegion = tile.d();
            // A tile with the region's left edge and width has contiguous rows, so one copy at its
            // row offset suffices. A tile whose top is 4 rows below the region's, in a region 200
            // wide, lands at index 800.
            if ((tileRegion.n() == region.n()) && (tileRegion.c() == region.c())) {
                var tilePixels = tile.lfr();
                int sourceIndex = 0;
                int[] destination = pixels;
                var startRegion = tile.d();
                int destinationIndex = (startRegion.B() - region.B()) * region.c();
                var widthRegion = tile.d();
                var tileWidth = widthRegion.c();
                var heightRegion = tile.d();
                System.Array.Copy(tilePixels, sourceIndex, destination, destinationIndex, tileWidth * heightRegion.t());
                continue;
            }

            // Other tiles are copied one row at a time, offset by their row and column distance
            // from the region.
            for (int row = 0; row < tile.d().t(); row++) {
                int[] tilePixels = tile.lfr();
                int sourceRow = row;
                var sourceRegion = tile.d();
                int sourceIndex = sourceRow * sourceRegion.c();
                int[] destination = pixels;
                int targetRow = row;
                var rowRegion = tile.d();
                int rowStart = (targetRow + rowRegion.B() - region.B()) * region.c();
                var columnRegion = tile.d();
                int destinationIndex = rowStart + columnRegion.n() - region.n();
                var widthRegion = tile.d();
                System.Array.Copy(tilePixels, sourceIndex, destination, destinationIndex, widthRegion.c());
            }
        }

        // Disposed only after every tile has been copied.
        filter.Dispose();
        return pixels;
    }
}
