/*
 * Walks a region of a DiskBackedBuffer in horizontal strips of whole rows, yielding each strip's
 * rectangle together with an array of its elements. The object is its own enumerable, so a second
 * enumeration continues where the first stopped, and Reset throws. ComputeChunkSize runs once in
 * the constructor and fixes the strip size as a multiple of the region width; MoveNext places each
 * strip from that size and the processed count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelneNo;

internal sealed class TileEnumerator2 : IEnumerator<KeyValuePair<Rectangle, Array>>, IEnumerable<KeyValuePair<Rectangle, Array>>
{
    private readonly DiskBackedBuffer buffer;
    private readonly Rectangle bufferBounds;
    private readonly Rectangle region;
    private readonly bool exactSize;
    private int chunkSize;
    private long processed;
    private KeyValuePair<Rectangle, Array> current;

    public TileEnumerator2( DiskBackedBuffer buffer, Rectangle bounds, Rectangle region, bool exactSize, int bufferSizeHint )
    {
        // Because the region must lie inside the buffer bounds, every strip later overlaps the
        // buffer fully.
        if ( !bounds.Contains( region ) )
        {
            throw new ArgumentOutOfRangeException( StringDecoder.DecodeString( 312913288 ) );
        }

        this.buffer = buffer;
        bufferBounds = bounds;
        this.region = region;
        this.exactSize = exactSize;
        ComputeChunkSize( region, bufferSizeHint );
    }

    public KeyValuePair<Rectangle, Array> Current
    {
        get
        {
            return current;
        }
    }

    object IEnumerator.Current
    {
        get
        {
            var value = Current;
            return value;
        }
    }

    public void Dispose()
    {
    }

    public IEnumerator<KeyValuePair<Rectangle, Array>> GetEnumerator()
    {
        return this;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        var enumerator = GetEnumerator();
        return enumerator;
    }

    /// <summary>
    /// Example: for a region 100 wide and 10 high with a chunk of 300, strips start at rows 0, 3, 6
    /// and 9. The last strip is clipped to one row, and enumeration stops once 1000 elements are
    /// processed.
    /// </summary>
    public bool MoveNext()
    {
        long done = processed;
        var area = region;
        long total = ( long )area.Width * ( long )area.Height;
        if ( total - done == 0 )
        {
            current = default;
            return false;
        }

        int width = area.Width;
        int rows = chunkSize / width;
        Rectangle tile = new Rectangle( area.X, ( int )( area.Y + ( done / width ) ), width, rows );
        tile.Intersect( area );
        Array data = current.Value;
        int count = tile.Width * tile.Height;
        // The previous array is reused unless it is absent, or exactSize is set and its length
        // differs. Without exactSize, a shorter final strip lands in the larger reused array.
        if ( data == null || ( exactSize && data.Length != count ) )
        {
            data = Array.CreateInstance( buffer.ElementType, count );
        }

        Rectangle bounds = bufferBounds;
        Rectangle overlap = Rectangle.Intersect( bounds, tile );
        // When the strip spans the buffer's full width, its rows are contiguous and a single read
        // suffices; otherwise each row is read at its own offset.
        if ( bounds.Width == overlap.Width )
        {
            long start = ( ( long )overlap.Y - ( long )bounds.Y ) * bounds.Width + ( overlap.X - bounds.X );
            buffer.GetReader().Invoke( start, data, 0, count );
        }
        else
        {
            for ( long row = overlap.Y; row < overlap.Bottom; row++ )
            {
                long source = ( ( row - bounds.Y ) * bounds.Width ) + ( overlap.X - bounds.X );
                long target = ( ( row - tile.Y ) * tile.Width ) + ( overlap.X - tile.X );
                buffer.GetReader().Invoke( source, data, ( int )target, overlap.Width );
            }
        }

        processed += count;
        current = new KeyValuePair<Rectangle, Array>( tile, data );
        return processed <= total;
    }

    public void Reset()
    {
        throw new NotSupportedException();
    }

    private void ComputeChunkSize( Rectangle area, long sizeHint )
    {
        sizeHint = Math.Max( 0, sizeHint );
        long total = ( long )area.Width * area.Height;
        long size = ( long )( 1610612735.25 / ArrayUtils2.GetElementSize( buffer.ElementType ) );
        size = Math.Min( size, total );
        // A positive hint replaces the default budget with at least 12 MiB worth of elements, and
        // that figure is not limited to the region size.
        if ( sizeHint > 0 )
        {
            size = Math.Max( sizeHint, 12 * 1048576 ) / ArrayUtils2.GetElementSize( buffer.ElementType );
        }

        // Rounds up to whole rows, but an exact multiple still gains a row: with width 100, 250
        // becomes 300 and 300 becomes 400.
        size += area.Width - ( size % area.Width );
        // When one strip would cover more than half but not all of the region, it is cut to half
        // the rows, rounded up, so the region splits into two.
        if ( size < total && ( total / size ) == 1 )
        {
            size = ( ( long )area.Height + 1 ) / 2 * area.Width;
        }

        chunkSize = ( int )Math.Max( area.Width, size );
        if ( ( chunkSize % area.Width ) != 0 )
        {
            throw new InvalidOperationException();
        }
    }
}
