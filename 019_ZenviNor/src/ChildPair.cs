/*
 * Pairs an inner ArrayHolderBase with an outer RecordTag2; both are plain references, set and read
 * without checks, and start null.
 */
using ZenviNor;

internal sealed class ChildPair : ArrayHolderBase
{
    private ArrayHolderBase inner;
    public ArrayHolderBase GetInner()
    {
        return inner;
    }
    public void SetInner(ArrayHolderBase value)
    {
        inner = value;
    }

    private RecordTag2 outer;
    public RecordTag2 GetOuter()
    {
        return outer;
    }
    public void SetOuter(RecordTag2 value)
    {
        outer = value;
    }
}
