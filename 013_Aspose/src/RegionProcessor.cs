/*
 * Receives index data for rectangles inside one fixed region and either forwards each rectangle
 * directly or gathers the pieces in a pooled buffer. The direct path is taken when the rectangle
 * is the region itself or CanShortCircuit is false: one deferred item goes to ProcessDeferred,
 * then pixels are written unless SkipStore is true. On the buffered path a write whose b() and m()
 * equal the region's triggers the flush. The flush replays every buffered segment through
 * ProcessDeferred, writes the segments out and frees the buffer. ReleaseResources disposes any
 * buffer still held.
 */
using System;
using System.Collections.Generic;

internal abstract class RegionProcessor : DisposableBase, IIndexWriter
{
    private readonly RasterImageBase source;
    private readonly BlockRegion region;
    private BufferSegment<int> buffer;

    protected abstract void ProcessDeferred(Factory<IEnumerable<EdgeSource>> datas);

    protected RegionProcessor(RasterImageBase sourceBlock, BlockRegion rectangle)
    {
        source = sourceBlock;
        region = rectangle;
    }

    protected RasterImageBase GetStore()
    {
        return source;
    }

    protected BlockRegion GetShape()
    {
        return region;
    }

    protected virtual bool CanShortCircuit()
    {
        return false;
    }

    protected virtual bool SkipStore()
    {
        return false;
    }

    public void WriteIndices(BlockRegion rectangle, int[] data, ColorBuffer primary, ColorBuffer secondary)
    {
        // Computed once and used on both paths to decide whether OnCompleted runs, and on the
        // buffered path whether to flush.
        bool areDimensionsSame = rectangle.b() == region.b() && rectangle.m() == region.m();

        if (rectangle == region || !this.CanShortCircuit())
        {
            // The list is only built when ProcessDeferred invokes the factory; it captures this
            // call's data and rectangle.
            Factory<IEnumerable<EdgeSource>> function = () =>
            {
                var items = new List<EdgeSource>();
                EdgeSource edge;

                edge = default(EdgeSource);
                edge.d(data);
                edge.d(rectangle);

                items.Add(edge);

                return items;
            };

            ProcessDeferred(function);

            if (areDimensionsSame)
            {
                this.OnCompleted();
            }

            if (!SkipStore())
            {
                source.WritePixels(rectangle, data);
            }

            return;
        }

        // Buffered path: the data is copied into the region-sized buffer and is only processed and
        // stored at flush time.
        this.StoreRegion(rectangle, data);

        if (areDimensionsSame)
        {
            ProcessDeferred(this.EnumerateSegments);
            this.OnCompleted();

            if (!this.SkipStore())
            {
                foreach (var segment in this.buffer.Y(true))
                {
                    source.WritePixels(segment.Context, segment.Items);
                }
            }

            // Clearing the field makes the next buffered write rent a new buffer and keeps
            // ReleaseResources from disposing this one again.
            this.buffer.Dispose();
            this.buffer = null;
        }
    }

    protected virtual void OnCompleted()
    {
    }

    protected override void ReleaseResources()
    {
        if (buffer != null)
        {
            buffer.Dispose();
        }

        base.ReleaseResources();
    }

    /// <summary>
    /// Turns one buffer segment into an EdgeSource carrying the segment's items and its context
    /// rectangle.
    /// </summary>
    private static EdgeSource ToEdgeSource(BufferSegment2<int> segment)
    {
        EdgeSource edge;

        edge = default(EdgeSource);
        edge.d(segment.Items);
        edge.d(segment.Context);

        return edge;
    }

    private void StoreRegion(BlockRegion rectangle, int[] data)
    {
        // The buffer is rented lazily from the source's pool at the region's size on the first
        // buffered write, and is reused until the flush.
        if (buffer == null)
        {
            buffer = source.GetBufferPool().O<int>(region, true);
        }

        // When n() and c() equal the region's, the rectangle's t() rows of c() elements are
        // contiguous in the buffer, so a single copy is enough. It starts at (rectangle.B() −
        // region.B()) × c(); for example, a row difference of 4 with c() of 100 starts at 400.
        if (rectangle.n() == region.n() &&
            rectangle.c() == region.c())
        {
            IntArrayChunker.B(data, 0L, buffer, (long)(rectangle.B() - region.B()) * (long)rectangle.c(), (long)rectangle.c() * (long)rectangle.t());

            return;
        }

        // Otherwise each row is copied separately. Row i lands at (rectangle.B() + i − region.B())
        // × region.c(), plus the column shift n() − region.n(). For example, with region.c() 100,
        // a row difference of 2 and a column shift of 5, row 0 goes to 205.
        for (int i = 0; i < rectangle.t(); i++)
        {
            IntArrayChunker.B(data, (long)i * (long)rectangle.c(), buffer, (long)(rectangle.B() + i - region.B()) * (long)region.c() + rectangle.n() - region.n(), rectangle.c());
        }
    }

    private IEnumerable<EdgeSource> EnumerateSegments()
    {
        // Enumerates the whole buffer from 0 to Count, converting each segment lazily through
        // ToEdgeSource.
        return SequenceHelper.d<BufferSegment2<int>>(buffer.T(0L, buffer.Count, false, false)).B<EdgeSource>(ToEdgeSource);
    }
}
