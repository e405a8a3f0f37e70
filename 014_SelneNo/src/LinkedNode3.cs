/// <summary>
/// A node of a doubly linked list that carries a start offset, an end offset and an index. The
/// setters change only this node, so a caller splicing nodes must update the neighbours' prev and
/// next links itself. The index starts at -1 until SetIndex is called. The parameterless
/// constructor leaves both offsets at 0 and both links null.
/// </summary>
internal sealed class LinkedNode3
{
    private uint startOffset;

    private uint endOffset;

    private LinkedNode3 prev;

    private LinkedNode3 next;

    private int index = -1;

    public LinkedNode3(uint start, uint end, LinkedNode3 previous, LinkedNode3 following)
    {
        startOffset = start;
        endOffset = end;
        prev = previous;
        next = following;
    }

    public LinkedNode3()
    {
    }

    public uint GetStartOffset()
    {
        return this.startOffset;
    }

    public void SetStartOffset(uint value)
    {
        startOffset = value;
    }

    public uint GetEndOffset()
    {
        return this.endOffset;
    }

    public void SetEndOffset(uint value)
    {
        endOffset = value;
    }

    public LinkedNode3 GetPrev()
    {
        return this.prev;
    }

    public void SetPrev(LinkedNode3 value)
    {
        prev = value;
    }

    public LinkedNode3 GetNext()
    {
        return this.next;
    }

    public void SetNext(LinkedNode3 value)
    {
        next = value;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }
}
