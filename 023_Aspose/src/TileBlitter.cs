/*
 * Takes pixel values for target regions through MapRegion and hands them to the subclass as IChunk
 * lists via EmitRows, then back to the source via AFiFd unless SkipSinkUpdate is true. With
 * IsDirectCopy false every call passes through at once; when it is true, targets other than region
 * are copied into a buffer until one whose b() and m() match region's arrives, and the whole
 * buffer then goes out. When CompleteRegion runs, it comes after EmitRows and before AFiFd.
 */
using System.Collections.Generic;

internal abstract class TileBlitter : StreamBase, IRegionMapper
{
    private readonly ImageSource2 source;
    private readonly ImageRegion region;
    /// <summary>
    /// Allocated on the first buffered call and disposed and nulled after the matching call, so
    /// each round of buffered calls starts fresh.
    /// </summary>
    private PixelBuffer3<int> buffer;

    protected abstract void EmitRows(ProcessDelegate<IEnumerable<IChunk>> rows);

    protected TileBlitter(ImageSource2 source, ImageRegion region)
    {
        this.source = source;
        this.region = region;
    }

    protected ImageSource2 GetSource()
    {
        return source;
    }

    protected ImageRegion GetTarget()
    {
        return region;
    }

    protected virtual bool IsDirectCopy()
    {
        return false;
    }

    protected virtual bool SkipSinkUpdate()
    {
        return false;
    }

    public void MapRegion(ImageRegion target, int[] values, Extent extent, Extent offset)
    {
        bool coversRegion = target.b() == region.b() && target.m() == region.m();
        if (target == region || !IsDirectCopy())
        {
            EmitRows(new ProcessDelegate<IEnumerable<IChunk>>(() =>
            {
                List<IChunk> rows = new List<IChunk>();
                IChunk chunk = default(IChunk);
                chunk.d(values);
                chunk.d(target);
                rows.Add(chunk);
                return rows;
            }));
            if (coversRegion)
            {
                CompleteRegion();
            }
            if (!SkipSinkUpdate())
            {
                source.AFiFd(target, values);
            }
            return;
        }
        CopyIntoBuffer(target, values);
        if (coversRegion)
        {
            EmitRows(new ProcessDelegate<IEnumerable<IChunk>>(EnumerateBufferedChunks));
            CompleteRegion();
            if (!SkipSinkUpdate())
            {
                foreach (ArraySlice<int> slice in buffer.Y(true))
                {
                    source.AFiFd(slice.Source, slice.Items);
                }
            }
            buffer.Dispose();
            buffer = null;
        }
    }

    protected virtual void CompleteRegion()
    {
    }

    protected override void Release()
    {
        // Still set only if buffered calls stopped before a matching target arrived.
        if (buffer != null)
        {
            buffer.Dispose();
        }
        base.Release();
    }

    private static IChunk ToChunk(ArraySlice<int> slice)
    {
        IChunk chunk = default(IChunk);
        chunk.d(slice.Items);
        chunk.d(slice.Source);
        return chunk;
    }

    private void CopyIntoBuffer(ImageRegion target, int[] values)
    {
        if (buffer == null)
        {
            buffer = source.nbd().O<int>(region, true);
        }
        // Matching n() and c() allow one copy of target.c()*target.t() values at offset
        // (target.B()-region.B())*target.c(); the long arithmetic keeps these products from
        // overflowing int.
        if (target.n() == region.n() && target.c() == region.c())
        {
            IntArrayChunker.B<int>(values, 0L, buffer, (long)(target.B() - region.B()) * target.c(), (long)target.c() * target.t());
            return;
        }
        for (int row = 0; row < target.t(); row++)
        {
            // Row example: region B()=10, n()=0, c()=100 and target B()=12, n()=20, c()=30 give
            // row 1 offsets 30 in values and 320 in buffer.
            IntArrayChunker.B<int>(values, (long)row * target.c(), buffer, (long)(target.B() + row - region.B()) * region.c() + target.n() - region.n(), target.c());
        }
    }

    private IEnumerable<IChunk> EnumerateBufferedChunks()
    {
        return Sequences.d<ArraySlice<int>>(buffer.T(0L, buffer.Count, false, false)).B<IChunk>(new Selector<ArraySlice<int>, IChunk>(ToChunk));
    }
}
