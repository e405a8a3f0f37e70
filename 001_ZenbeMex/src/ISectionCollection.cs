/// <summary>
/// Collection with Begin and Clear, and Add overloads for two region types and a copy visitor.
/// </summary>
internal interface ISectionCollection
{
    void Begin();

    void Clear();

    void Add(RectRegion region);

    void Add(NodeCopyVisitor visitor);

    void Add(CombinedRegion region);
}
