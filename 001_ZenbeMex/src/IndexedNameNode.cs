/// <summary>
/// Node that holds a name and an index.
/// </summary>
internal sealed class IndexedNameNode : CompositeNode4
{
    private readonly string mString;
    private readonly int mLength;

    public IndexedNameNode(string s, int l)
    {
        mString = s;
        mLength = l;
    }

    /// <summary>
    /// The visitor receives the start call, then whatever the base class visits, then the end call,
    /// so handlers can bracket this node's content.
    /// </summary>
    public override void Visit(NodeVisitor2 v)
    {
        v.VisitIndexedNameStart(this);
        base.Visit(v);
        v.VisitIndexedNameEnd(this);
    }

    public string GetName()
    {
        return mString;
    }

    public int GetIndex()
    {
        return mLength;
    }
}
