/// <summary>
/// Presents an array range as a single chunk. The first AdvanceChunk publishes a view onto that
/// range, either directly or through a private copy when the source requires copying. The next call
/// writes the copy back unless the source is read-only, clears the view and reports that no chunks
/// remain.
/// </summary>
internal sealed class ArrayChunkEnumerator<T0> : ChunkEnumeratorBase<T0>
{
    private readonly T0[] array;

    private T0[] buffer;

    private bool finished;

    public ArrayChunkEnumerator(T0[] array, IChunkSource<T0> source)
        : base(source)
    {
        this.array = array;
    }

    public override bool AdvanceChunk()
    {
        if (finished)
        {
            return false;
        }

        if (Source.Current != null)
        {
            if (buffer != null && !Source.IsReadOnly)
            {
                ArrayCopier.Copy(buffer, 0L, array, Source.Offset, Source.Length);
            }

            // ResetChunk sets finished to false, so finished must be set after the reset for later
            // calls to keep returning false.
            ResetChunk();
            finished = true;
            return false;
        }

        if (!Source.IsDirect && Source.RequiresCopy)
        {
            buffer = new T0[Source.Length];
            ArrayCopier.Copy(array, Source.Offset, buffer, 0L, Source.Length);
            Source.SetCurrent(new ChunkView<T0>(buffer, Source.Context));
        }
        else
        {
            Source.SetCurrent(new ChunkView<T0>(array, Source.Offset, Source.Length, Source.Context));
        }

        return true;
    }

    public override void ResetChunk()
    {
        Source.SetCurrent(null);
        finished = false;
        buffer = null;
    }
}
