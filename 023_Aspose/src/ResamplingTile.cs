/*
 * Scales a region of long values by point sampling and passes the result to a target cursor one
 * tile at a time. The int[] overload of MapRegion is not supported and throws.
 */
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

internal sealed class ResamplingTile : ResamplerBase, BitCursor, IRegionMapper
{
    public ResamplingTile(int width, int height, int stride, int pixelFormat, BitCursor target, MemoryBudget memoryBudget)
        : base(width, height, stride, pixelFormat, target, memoryBudget)
    {
    }

    public override void MapRegion(ImageRegion rect, int[] noPaletteData, Extent noPaletteOrigin, Extent noPaletteSize)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Returns at once when the resolved region has no width or height. Each output element at x
    /// reads the source at (int)(xScale*(x+0.5)) minus rect.n(), and likewise for y. For example,
    /// xScale 2 and x 3 give (int)7.0 = 7 before the offset. Source rows are srcStride apart, while
    /// rows in the chunk are bufStride apart.
    /// </summary>
    public void ResampleLongs(ImageRegion rect, long[] noPaletteData, Extent noPaletteOrigin, Extent noPaletteSize)
    {
        ImageRegion resolvedRect = this.d(rect);
        if ((resolvedRect.c() <= 0) || (resolvedRect.t() <= 0))
        {
            return;
        }

        double xScale = this.d();
        double yScale = this.v();
        int dstX = resolvedRect.n();
        int dstY = resolvedRect.B();
        Grid<long> chunk = AllocationFactory.Get(AllocationMode.Standard).VViFc<long>(resolvedRect.c(), resolvedRect.t());
        int produced = 0;
        int total = resolvedRect.c() * resolvedRect.t();
        int srcStride = rect.c();
        int rw = chunk.d();
        int rh = chunk.v();
        int rx = 0;
        int ry = 0;
        BitCursor uinted = (BitCursor)this.iyh();
        int bufStride = this.iyl();
        // Loops until the tiles written cover the resolved region's width times its height.
        while (produced < total)
        {
            int rrx = dstX + rx;
            // Tiles at the right and bottom edges shrink to fit: with b() at 100, rrx at 96 and rw
            // at 8, rw becomes 4.
            if (rrx + rw > resolvedRect.b())
            {
                rw = resolvedRect.b() - rrx;
            }

            int rry = dstY + ry;
            if (rry + rh > resolvedRect.m())
            {
                rh = resolvedRect.m() - rry;
            }

            int bufIndex = 0;
            for (int j = 0; j < rh; j++)
            {
                for (int i = 0; i < rw; i++)
                {
                    int noPaletteX = (int)(xScale * (i + dstX + rx + 0.5)) - rect.n();
                    int noPaletteY = (int)(yScale * (j + dstY + ry + 0.5)) - rect.B();
                    chunk.c()[i + bufIndex] = noPaletteData[noPaletteX + (noPaletteY * srcStride)];
                }

                bufIndex += bufStride;
            }

            var targetRect = new ImageRegion(rrx, rry, rw, rh);
            uinted.ResampleLongs(targetRect, chunk.c(), targetRect.GetLocation(), new Extent(targetRect.b(), targetRect.m()));
            produced += rw * rh;

            // A tile of more than one row advances downward. Single-row tiles advance rightward,
            // then wrap to the next row and restore the chunk's full width.
            if (rh > 1)
            {
                ry += rh;
            }
            else
            {
                rx += rw;
                if (rx >= resolvedRect.c())
                {
                    rx = 0;
                    ry++;
                    rw = chunk.d();
                }
            }
        }

        this.iyj().CollectIfUsed();
    }
}
