/// <summary>
/// Walks a region inside a larger source rectangle in bands of whole rows. For each band it copies
/// that band's elements out of a BufferView into an array and yields the band together with the
/// array. InitializeBlockLength fixes the band size once, from a requested byte count or a default,
/// and MoveNext advances an element counter through the region. The object is its own enumerator,
/// so it can be walked only once, and Reset throws.
/// </summary>
internal sealed class BlockEnumerator2 : System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<IntRect, System.Array>>,
                                         System.Collections.IEnumerator,
                                         System.IDisposable,
                                         System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<IntRect, System.Array>>,
                                         System.Collections.IEnumerable
{
    private readonly BufferView buffer;
    private readonly IntRect source;
    private readonly IntRect region;
    private readonly bool exactBlocks;

    /// <summary>
    /// Elements per band, always a whole number of region rows.
    /// </summary>
    private int blockLength;
    /// <summary>
    /// Elements of the region already yielded; the next band starts at row region top + position /
    /// width.
    /// </summary>
    private long position;
    private System.Collections.Generic.KeyValuePair<IntRect, System.Array> current;

    /// <summary>
    /// A null factory gives zero bytes, which selects the default band size.
    /// </summary>
    public BlockEnumerator2(BufferView buffer,
                            IntRect source,
                            IntRect region,
                            bool exactBlocks,
                            BufferFactory3 factory = null)
        : this(buffer, source, region, exactBlocks, (int)(factory?.GetBlockSize() ?? 0L))
    {
    }

    public BlockEnumerator2(BufferView buffer,
                            IntRect source,
                            IntRect region,
                            bool exactBlocks,
                            int blockBytes)
    {
        // Region must lie inside source because copy offsets are measured from the source's
        // top-left corner.
        if (!source.Contains(region))
        {
            throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596800412));
        }

        this.buffer = buffer;
        this.source = source;
        this.region = region;
        this.exactBlocks = exactBlocks;
        this.InitializeBlockLength(region, blockBytes);
    }

    public System.Collections.Generic.KeyValuePair<IntRect, System.Array> Current
    {
        get
        {
            return this.current;
        }
    }

    object System.Collections.IEnumerator.Current
    {
        get
        {
            return Current;
        }
    }

    public void Dispose()
    {
    }

    public System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<IntRect, System.Array>> GetEnumerator()
    {
        return this;
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public bool MoveNext()
    {
        System.Array array;
        long row;
        int count, width;
        long done = this.position;
        long total;
        IntRect area = this.region;
        total = (long)area.GetWidth() * (long)area.GetHeight();
        // Once every element of the region has been yielded, Current is cleared and enumeration
        // stops.
        if (total - done == 0L)
        {
            this.current = default(System.Collections.Generic.KeyValuePair<IntRect, System.Array>);
            return false;
        }

        int length = this.blockLength;
        width = area.GetWidth();
        // Rows per band; blockLength is a multiple of width, so this division drops nothing.
        int rows = length / width;

        // The band may reach below the region, and the intersection trims it, e.g. 10 rows in
        // bands of 4 give 4, 4 and 2 rows.
        IntRect block = new IntRect(area.GetLeft(),
                                    (int)(area.GetTop() + done / width),
                                    width,
                                    rows);
        block.IntersectWith(area);
        // Reuses the previous array unless exactBlocks demands an exact length, so callers must
        // take the data before the next call; otherwise a shorter last band leaves earlier
        // elements after count.
        array = this.current.Value;
        count = block.GetWidth() * block.GetHeight();
        if (array == null || this.exactBlocks && array.Length != count)
        {
            array = System.Array.CreateInstance(buffer.GetElementType(),
                                                count);
        }

        IntRect sourceArea = this.source;
        long sourceOffset,
             rowOffset,
             targetOffset;
        IntRect overlap = IntRect.Intersect(sourceArea,
                                            block);
        // The band lies inside source, so the overlap is the band itself. If it spans the full
        // source width its rows are contiguous and one copy serves; otherwise each row copies from
        // its own offset, e.g. source at 0,0 and 100 wide, row 5 from column 10 starts at 510.
        if (sourceArea.GetWidth() == overlap.GetWidth())
        {
            sourceOffset = ((long)overlap.GetTop() - (long)sourceArea.GetTop()) * sourceArea.GetWidth() + (overlap.GetLeft() - sourceArea.GetLeft());
            buffer.GetCopier()
                  .Invoke(sourceOffset,
                          array,
                          0,
                          count);
        }
        else
        {
            for (row = overlap.GetTop();
                 row < overlap.Bottom();
                 row++)
            {
                rowOffset = (row - sourceArea.GetTop()) * sourceArea.GetWidth() + (overlap.GetLeft() - sourceArea.GetLeft());
                targetOffset = (row - block.GetTop()) * block.GetWidth() + (overlap.GetLeft() - block.GetLeft());
                buffer.GetCopier()
                      .Invoke(rowOffset,
                              array,
                              (int)targetOffset,
                              overlap.GetWidth());
            }
        }

        this.position += count;
        this.current = new System.Collections.Generic.KeyValuePair<IntRect, System.Array>(block,
                                                                                          array);
        return this.position <= total;
    }

    public void Reset()
    {
        throw new System.NotSupportedException();
    }

    private void InitializeBlockLength(IntRect area,
                                       long requested)
    {
        requested = System.Math.Max(0L,
                                    requested);
        long total = (long)area.GetWidth() * (long)area.GetHeight();
        // By default this is the constant divided by the element size, capped at the region size.
        // A positive request replaces it with max(request, 12582912) bytes' worth of elements and
        // is not capped.
        long length = (long)(1.61061273525e+9 / ArrayCloner.GetElementSize(buffer.GetElementType()));
        length = System.Math.Min(length,
                                 total);
        if (requested > 0L)
        {
            length = System.Math.Max(requested,
                                     12582912L) / ArrayCloner.GetElementSize(buffer.GetElementType());
        }

        // Rounds up to whole rows, and an exact multiple still gains a row, e.g. width 100 and
        // 1000 elements give 1100.
        length += area.GetWidth() - length % area.GetWidth();
        // A length that covers more than half of the area, but not all of it, is cut to half the
        // rows, rounded up, giving two blocks.
        if (length < total && total / length == 1L)
        {
            // E.g. an area of 1000 x 20000 one-byte elements with a 12582912 request rounds to
            // 12583000, which fits into 20000000 once, so it becomes 10000 rows of 1000.
            length = ((long)area.GetHeight() + 1L) / 2L * (long)area.GetWidth();
        }

        // At least one row. The check enforces the whole-row rule that MoveNext relies on when it
        // divides by width.
        this.blockLength = (int)System.Math.Max((long)area.GetWidth(),
                                                length);
        if (this.blockLength % area.GetWidth() != 0)
        {
            throw new System.InvalidOperationException();
        }
    }
}
