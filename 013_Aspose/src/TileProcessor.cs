/*
 * Resamples rows of 64-bit pixels to a target size by nearest neighbour and passes them to the
 * inner IRowWriter one tile at a time. WriteRow maps the incoming region to target coordinates,
 * fills a tile buffer by sampling the source and forwards each filled tile. Index writing is not
 * supported.
 */
using System;
using System.Threading.Tasks;

internal sealed class TileProcessor : ScaledResampler, IRowWriter, IIndexWriter
{
    public TileProcessor(int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, IRowWriter inner, CachedObject cache)
        : base(sourceWidth, sourceHeight, targetWidth, targetHeight, inner, cache)
    {
    }

    public override void WriteIndices(BlockRegion region, int[] indices, ColorBuffer origin, ColorBuffer extent)
    {
        throw new NotSupportedException();
    }

    public void WriteRow(BlockRegion region, long[] pixels, ColorBuffer origin, ColorBuffer extent)
    {
        BlockRegion scaled = ScaleRectangle(region);
        // An empty target region has nothing to write.
        if (scaled.c() <= 0 || scaled.t() <= 0)
            return;
        double scaleX = GetInverseHorizontalScale();
        double scaleY = GetInverseVerticalScale();
        int left = scaled.n();
        int top = scaled.B();
        ImageBuffer<long> tile = ComputeEngine.v(AllocationMode.Standard).tdiFc<long>(scaled.c(), scaled.t());
        int stride = region.c();
        int pixelBytesCount = tile.d();
        int rowBytesCount = tile.v();
        int processed = 0;
        int total = scaled.c() * scaled.t();
        int x = 0;
        int y = 0;

        IRowWriter writer = (IRowWriter)GetInnerResampler();
        GetMaxX();
        while (processed < total)
        {
            // Tiles are clipped at the right and bottom edges of the scaled region, so no tile
            // reaches beyond it.
            int right = left + x + pixelBytesCount;
            if (right > scaled.b())
            {
                pixelBytesCount -= right - scaled.b();
            }

            int bottom = top + y + rowBytesCount;
            if (bottom > scaled.m())
            {
                rowBytesCount -= bottom - scaled.m();
            }

            // Each row fills its own slice of the tile buffer, so the rows can run in parallel
            // without locking.
            Parallel.For(0, rowBytesCount, delegate (int row)
            {
                int rowOffset = row * pixelBytesCount;
                for (int j = 0; j < pixelBytesCount; j++)
                {
                    // Each target pixel samples the source at its centre scaled back. With inverse
                    // scale 2 and target column 3, int(2 * 3.5) = 7, minus region.n(), gives the
                    // index into pixels.
                    int sourceX = (int)(scaleX * (j + left + x + 0.5)) - region.n();
                    int sourceY = (int)(scaleY * (row + top + y + 0.5)) - region.B();
                    tile.c()[j + rowOffset] = pixels[sourceX + sourceY * stride];
                }
            });

            BlockRegion tileRegion = new BlockRegion(left + x, top + y, pixelBytesCount, rowBytesCount);
            writer.WriteRow(tileRegion, tile.c(), tileRegion.GetLocation(), new ColorBuffer(tileRegion.b(), tileRegion.m()));
            processed += pixelBytesCount * rowBytesCount;
            // A tile taller than one row steps down by its height. Single-row tiles step right,
            // then wrap to the next row, which restores the full tile width after a clipped tile.
            if (rowBytesCount > 1)
            {
                y += rowBytesCount;
                continue;
            }

            x += pixelBytesCount;
            if (x >= scaled.c())
            {
                x = 0;
                y++;
                pixelBytesCount = tile.d();
            }
        }

        GetOptions().jlv();
    }
}
