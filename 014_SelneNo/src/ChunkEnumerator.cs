/*
 * Steps a position through a TiledBuffer one element at a time and reloads the buffered chunk only
 * when the position moves into a new block.
 */
#pragma warning disable

internal sealed partial class ChunkEnumerator<T0> : RingEnumerator<T0>
{
    public ChunkEnumerator(TiledBuffer<T0> buffer, long position, bool flag)
    : this (buffer, flag)
    {
        SetPosition(position - 1L);
        LoadCurrentChunk();
    }

    public override bool MoveNext ( )
    {
        if (GetPosition() >= source.GetLength() - 1L)
        {
            return false;
        }
        long num = GetPosition();
        SetPosition(num + 1L);
        // With BlockLength 4, moving from 3 to 4 compares block 0 with block 1 and reloads; moving
        // from 4 to 5 does not.
        if (GetPosition() == 0L || GetPosition() / source.BlockLength != (GetPosition() - 1L) / source.BlockLength)
        {
            LoadCurrentChunk();
        }
        return true;
    }

    public override void Reset ( )
    {
        SetPosition(-1L);
        SetBuffer(null);
    }
}
