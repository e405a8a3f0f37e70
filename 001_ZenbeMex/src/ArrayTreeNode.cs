/// <summary>
/// Wraps an array as a node: the constructor calls cjni with 0, and CloneWith builds a node over
/// new data, calls its cjni with this node's end offset, cjnh() plus cjnd().cuay(), and passes it
/// to cjng.
/// </summary>
internal sealed class ArrayTreeNode<T0> : kkj<T0>
{
    private readonly T0[] items;
    public ArrayTreeNode(T0[] d)
    {
        items = d;
        cjne((Filter<T0>)d);
        cjni(0L);
    }

    public T0[] GetItems()
    {
        return items;
    }

    public ArrayTreeNode<T0> CloneWith(T0[] d)
    {
        var t0 = new ArrayTreeNode<T0>(d);
        t0.cjni(GetEndOffset());
        var t1 = t0;
        cjng(t1);
        return t1;
    }

    private long GetEndOffset()
    {
        return cjnh() + cjnd().cuay();
    }
}
