/// <summary>
/// Iterates regions of a source array.
/// </summary>
/// <typeparam name="T">The type of source Array.</typeparam>
internal sealed class ArrayChunkReader<T> : ddh<T>
{
    private readonly T[] source;
    private T[] backBuffer;
    private bool isCompleted;

    /// <summary>
    /// Initializes a new instance of the <see cref="ArrayChunkReader{T}" /> class.
    /// </summary>
    /// <param name="source">The source Array.</param>
    /// <param name="enumerator">The region enumerator.</param>
    public ArrayChunkReader(T[] source, RectangleSubsetEnumerator<T> enumerator) : base(enumerator)
    {
        this.source = source;
    }

    /// <summary>
    /// Moves to the next chunk.
    /// </summary>
    /// <returns><c>false</c> if the iteration should stop; otherwise, <c>true</c>.</returns>
    public override bool MoveNextChunk()
    {
        if (isCompleted)
        {
            return false; // Stop iteration.
        }

        if (yhb.Current != null)
        {
            // Copy modified values to array.
            if (backBuffer != null && !yhb.isReversed)
            {
                ArrayHelper2.CopyArrayRange(backBuffer, 0L, source, yhb.StartIndex, yhb.Count);
            }

            ResetChunk();
            isCompleted = true;
            return false; // Skip value assignment, go to next.
        }

        if (!yhb.isFullRange && yhb.isLooped)
        {
            // Prepare back values.
            backBuffer = new T[yhb.Count];
            ArrayHelper2.CopyArrayRange(source, yhb.StartIndex, backBuffer, 0L, yhb.Count);

            yhb.SetCurrent(new SourceRegion<T>(backBuffer, yhb.Bounds));
        }
        else
        {
            yhb.SetCurrent(new SourceRegion<T>(source, yhb.StartIndex, yhb.Count, yhb.Bounds));
        }

        return true;
    }

    /// <summary>
    /// Resets the current chunk.
    /// </summary>
    public override void ResetChunk()
    {
        yhb.SetCurrent(null);
        isCompleted = false;
        backBuffer = null;
    }
}
