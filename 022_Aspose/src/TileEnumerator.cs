/// <summary>
/// Enumerates pixel chunks over part of a data list and acts as both the enumerable and its own
/// enumerator. The constructor records the bounds, start and end positions and first/last flags,
/// marks the tile full when it spans the list from 0 to Count, and picks a tile source by the
/// list's runtime type: arrays get one source, paged buffers get a full or partial source, and any
/// other list throws NotSupportedException. The source receives this instance; MoveNext, Reset and
/// Dispose forward to it, and Current returns whatever was last passed to SetCurrent.
/// </summary>
internal sealed class TileEnumerator<T> : System.Collections.Generic.IEnumerable<PixelChunk<T>>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<PixelChunk<T>>, System.Collections.IEnumerator, System.IDisposable {
    public readonly Aspose.PSD.Rectangle Bounds;
    public readonly long Start;
    public readonly long End;
    public readonly bool IsFirst;
    public readonly bool IsLast;
    public readonly bool IsFull;
    private readonly ImageSourceBase3<T> source;
    private PixelChunk<T> current;
    public TileEnumerator(System.Collections.Generic.IList<T> data, Aspose.PSD.Rectangle bounds, long start, long end, bool isFirst, bool isLast) {
        Bounds = bounds;
        Start = start;
        End = end;
        IsFirst = isFirst;
        IsLast = isLast;
        // With 1000 items, start 0 and end 1000 is full, while start 0 and end 500 or start 100
        // and end 1000 is not.
        IsFull = start == 0L && end == data.Count;
        // Arrays are checked first, and for them IsFull doesn't change which source is used.
        if ((object)data is T[]) {
            source = new ArrayTileSource<T>((T[])(object)data, this);
            return;
        }
        if ((object)data is PagedBuffer<T>) {
            ImageSourceBase3<T> tileSource;
            if (!IsFull) {
                tileSource = new PartialBufferTileSource<T>((PagedBuffer<T>)(object)data, this);
            } else {
                tileSource = new FullBufferTileSource<T>((PagedBuffer<T>)(object)data, this);
            }
            source = tileSource;
            return;
        }
        throw new System.NotSupportedException(string.Format(StringTable.Get(1625685043), (object)data.GetType()));
    }
    object System.Collections.IEnumerator.Current {
        get {
            return Current;
        }
    }
    public PixelChunk<T> Current {
        get {
            // Holds the default value until SetCurrent is called.
            return current;
        }
    }
    public void SetCurrent(PixelChunk<T> chunk) {
        current = chunk;
    }
    /// <summary>
    /// Returns the instance itself, so a foreach loop disposes the underlying source when it ends,
    /// and a second enumeration continues from the shared state.
    /// </summary>
    public System.Collections.Generic.IEnumerator<PixelChunk<T>> GetEnumerator() {
        return this;
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return this;
    }
    public bool MoveNext() {
        return source.Refresh();
    }
    /// <summary>
    /// Reset is carried out by flushing the source.
    /// </summary>
    public void Reset() {
        source.Flush();
    }
    public void Dispose() {
        source.Dispose();
    }
}
