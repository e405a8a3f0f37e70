/// <summary>
/// Walks the buffer from its end toward index 0, loading a page when the position enters a new
/// chunk.
/// </summary>
internal sealed class ChunkEnumerator<T> : PagedEnumerator<T>
{
    public ChunkEnumerator(ChunkedBuffer<T> node, bool moveToStartPage)
        : base(node, moveToStartPage)
    {
        // Leaves the position one past the last element with no page loaded.
        this.Reset();
    }

    public ChunkEnumerator(ChunkedBuffer<T> node, long startPage, bool moveToStartPage)
        : this(node, moveToStartPage)
    {
        // startPage is used directly as an element position, and its page is loaded right away.
        this.SetPosition(startPage);
        this.LoadPage();
    }

    #region Overrides of PagedEnumerator<T>

    /// <summary>Iterates to the next element of the collection.</summary>
    /// <returns>true if the enumerator was successfully advanced to the next element; false if the enumerator has passed the end of the collection.</returns>
    public override bool MoveNext()
    {
        // Position 0 is the first element, so nothing lies before it.
        if (this.Position() <= 0)
            return false;

        this.SetPosition(this.Position() - 1);
        // A page is loaded on the first step from the end, or when the new position falls in a
        // different chunk than the old one. For example, with chunkSize 4, moving from 8 to 7
        // changes chunk 2 to 1. Position 0 always loads.
        bool notifyNeeded = this.Position() + 1 == this.source.GetLength() || this.Position() == 0 || this.Position() / this.source.chunkSize != (this.Position() + 1) / this.source.chunkSize;
        if (notifyNeeded)
            this.LoadPage();

        return true;
    }

    /// <summary>Sets the enumerator to its initial position, which is before the first element in the collection.</summary>
    public override void Reset()
    {
        // The position is set to the length, one past the last element.
        this.SetPosition(this.source.GetLength());
        this.SetPage(null);
    }

    #endregion
}
