internal sealed class BackwardCursor<T> : CursorBase<T>
{
    public BackwardCursor(ChunkedBuffer<T> buffer, bool flag) : base(buffer, flag)
    {
        Reset();
    }

    public BackwardCursor(ChunkedBuffer<T> buffer, long position, bool flag) : this(buffer, flag)
    {
        this.v(position);
        this.b();
    }

    /// <summary>
    /// The cursor moves toward index 0 and stops once it reaches 0.
    /// </summary>
    public override bool MoveNext()
    {
        if (this.d() <= 0)
        {
            return false;
        }

        var z = this.d() - 1;
        this.v(z);
        // Reloads the chunk on the first step from the end and whenever the step crosses a chunk
        // boundary; for example, with 4 items per chunk, moving from 4 to 3 reloads.
        if (z + 1 == fjq.Capacity() || this.d() == 0 || this.d() / fjq.ItemsPerChunk != (this.d() + 1) / fjq.ItemsPerChunk)
        {
            this.b();
        }

        return true;
    }

    /// <summary>
    /// Starts one past the last item, so the first MoveNext lands on Capacity() - 1.
    /// </summary>
    public override void Reset()
    {
        this.v(fjq.Capacity());
        this.B(null);
    }
}
