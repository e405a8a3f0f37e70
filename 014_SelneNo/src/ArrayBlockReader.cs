/// <summary>
/// Exposes one range of a source array as a single ImageTile through the enumerator's backing
/// store. The first IsValid call sets that tile, copying the range into a buffer when it is partial
/// and aede is set. The next call copies any buffer back unless aedd is set, clears the tile and
/// returns false.
/// </summary>
internal sealed class ArrayBlockReader<T> : ResourceHolder2<T>
{
    private readonly T[] source;
    private T[] buffer;
    private bool finished;

    public ArrayBlockReader(T[] source, TileEnumerator<T> enumerator) : base(enumerator)
    {
        this.source = source;
    }

    public override bool IsValid()
    {
        if (finished)
        {
            return false;
        }

        if (backingStore.Current != null)
        {
            if (buffer != null && !backingStore.aedd)
            {
                ArrayUtils.CopyArray(buffer, 0L, source, backingStore.StartIndex, backingStore.EndIndex);
            }

            ReleaseResources();
            finished = true;
            return false;
        }

        if (!backingStore.IsWhole && backingStore.aede)
        {
            // EndIndex is used as an element count, so StartIndex 100 and EndIndex 20 copy
            // source[100..119] into buffer[0..19].
            buffer = new T[backingStore.EndIndex];
            ArrayUtils.CopyArray(source, backingStore.StartIndex, buffer, 0L, backingStore.EndIndex);
            backingStore.SetCurrent(new ImageTile<T>(buffer, backingStore.aeda));
        }
        else
        {
            backingStore.SetCurrent(new ImageTile<T>(source, backingStore.StartIndex, backingStore.EndIndex, backingStore.aeda));
        }

        return true;
    }

    public override void ReleaseResources()
    {
        backingStore.SetCurrent(null);
        finished = false;
        buffer = null;
    }
}
