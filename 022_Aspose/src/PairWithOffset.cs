/// <summary>
/// Read-only fields hold two ArraySegmentBase&lt;T&gt; references and a 64-bit offset, all set once
/// by the constructor.
/// </summary>
internal sealed class PairWithOffset<T>
{
    public readonly ArraySegmentBase<T> first;
    public readonly ArraySegmentBase<T> second;
    public readonly long offset;
    public PairWithOffset(ArraySegmentBase<T> first, ArraySegmentBase<T> second, long offset)
    {
        this.first = first;
        this.second = second;
        this.offset = offset;
    }
}
