/*
 * Copies raster tiles from a converter into a flat long[] buffer that covers an ImageRegion.
 * CopyTiles builds the converter from the provider's boundary mode and configures it with the
 * region. It takes tiles from ApplyFilter, or from Produce when that returns null, and copies each
 * tile into the buffer as one block or row by row. Without a provider, the buffer comes back
 * unchanged.
 */
namespace Aspose.Drawing.Imaging.Internal.ImageTool;

using System;
using System.Collections.Generic;

internal abstract class TileCopier : ResamplerBase
{
    private ResizeOptions provider;

    public TileCopier(int x, int y, int width, int height, BitCursor cursor, MemoryBudget budget) : base(x, y, width, height, cursor, budget)
    {
    }

    public ResizeOptions GetProvider()
    {
        return this.provider;
    }

    public void SetProvider(ResizeOptions value)
    {
        this.provider = value;
    }

    protected long[] CopyTiles(ImageRegion region, long[] buffer, Extent source, Extent target)
    {
        ResizeOptions graph = this.GetProvider();
        if (graph == null)
        {
            return buffer;
        }

        CodecBase2 conv = CodecBase2.CreateLegacyFromMode(graph.GetBoundaryMode());
        RasterSourceBase graphConverter = (RasterSourceBase)conv;
        // This is null only when CreateLegacyFromMode returned null; the buffer is then returned
        // untouched.
        if (graphConverter == null)
        {
            return buffer;
        }

        // The finally block disposes the converter even when filtering or copying throws.
        try
        {
            conv.Options(region);
            IEnumerable<Offset2> listRasters = graphConverter.ApplyFilter(region, buffer);
            if (listRasters == null)
            {
                listRasters = graphConverter.Produce();
            }

            foreach (Offset2 tool in listRasters)
            {
                // render the whole raster
                if (tool.d().n() == region.n() &&
                    tool.d().c() == region.c())
                {
                    long[] bmpData = tool.lnu();
                    // The tile's d().c() * d().t() elements go in as one contiguous run. The run
                    // starts (tile B - region B) * region c elements into the buffer.
                    Array.Copy(bmpData, 0, buffer, ((tool.d().B() - region.B()) * region.c()), tool.d().c() * tool.d().t());
                    continue;
                }

                // render by strings
                for (int row = 0; row < tool.d().t(); row++)
                {
                    long[] bmpData = tool.lnu();
                    int srcOffset = (row * tool.d().c());
                    // For example, row 2, tile B 10, region B 8, region c 100, tile n 30, region n
                    // 20: (2 + 10 - 8) * 100 + 30 - 20 = 410.
                    int dstOffset = (((row + tool.d().B() - region.B()) * region.c()) + tool.d().n() - region.n());
                    Array.Copy(bmpData, srcOffset, buffer, dstOffset, tool.d().c());
                }
            }
        }
        finally
        {
            graphConverter.Dispose();
        }

        return buffer;
    }
}
