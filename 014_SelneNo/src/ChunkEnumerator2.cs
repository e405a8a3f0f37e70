internal sealed partial class ChunkEnumerator2<T0> : RingEnumerator<T0> {
    public ChunkEnumerator2(TiledBuffer<T0> buffer, long position, bool option) : this(buffer, option) {
        SetPosition(position);
        LoadCurrentChunk();
    }

    /// <summary>
    /// Walks positions downward. A chunk is loaded at position 0, on the first step from the end,
    /// or when the position crosses a block boundary; with BlockLength 4, moving from 8 to 7
    /// reloads.
    /// </summary>
    public override bool MoveNext() {
        if (GetPosition() <= 0) 
            return false;
        long position = GetPosition();
        SetPosition(position - 1);
        if ((GetPosition() == 0) || (position == source.GetLength()) || (GetPosition() / source.BlockLength != (GetPosition() + 1) / source.BlockLength)) 
            LoadCurrentChunk();
        return true;
    }

    public override void Reset() {
        SetPosition(source.GetLength());
        SetBuffer(null);
    }
}
