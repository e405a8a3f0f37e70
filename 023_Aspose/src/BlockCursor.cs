/// <summary>
/// Walks element positions one at a time, starting before the first (-1) or, with a start index v,
/// positioned so the first MoveNext lands on v. It stops once the position reaches Source.b() minus
/// one, and reloads the block at position 0 and whenever the position crosses a multiple of
/// Source.ffh: with ffh 4, moving from 3 to 4 reloads.
/// </summary>
internal sealed class BlockCursor<T> : ChunkEnumerator<T>
{
    public BlockCursor(BitSource2<T> h, bool v) : base(h, v)
    {
        Reset();
    }

    public BlockCursor(BitSource2<T> h, long v, bool c) : this(h, c)
    {
        SetPosition(v - 1L);
        LoadBlock();
    }

    public override bool MoveNext()
    {
        if (GetPosition() >= Source.b() - 1L)
        {
            return false;
        }
        long l = GetPosition();
        SetPosition(l + 1L);
        if (GetPosition() == 0L || GetPosition() / Source.ffh != (GetPosition() - 1L) / Source.ffh)
        {
            LoadBlock();
        }
        return true;
    }

    public override void Reset()
    {
        SetPosition(-1L);
        SetBlock(null);
    }
}
