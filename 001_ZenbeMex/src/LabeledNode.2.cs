/// <summary>
/// A composite node with a fixed label set at construction. Accept calls visitor.ahpv before
/// base.Accept and visitor.ahpw after it, so the two calls bracket the base visit.
/// </summary>
internal sealed class LabeledNode : CompositeNode5
{
    private readonly string mLabel;

    public LabeledNode(string ownerDocFileName, string name)
    {
        dghw(ownerDocFileName);
        mLabel = name;
    }

    /// <summary>
    /// Accepts a visitor.
    /// </summary>
    public override void Accept(NodeVisitor2 visitor)
    {
        visitor.ahpv(this);
        base.Accept(visitor);
        visitor.ahpw(this);
    }

    public string GetLabel()
    {
        return mLabel;
    }
}
