/// <summary>
/// Holds read-only text in a composite node; a visit calls the start callback, then the base
/// Accept, then the end callback.
/// </summary>
internal sealed class TextNode3 : CompositeNode5
{
    private readonly string mText;

    public TextNode3(string text)
    {
        mText = text;
    }

    public override void Accept(NodeVisitor2 visitor)
    {
        visitor.VisitTextNode3Start(this);
        base.Accept(visitor);
        visitor.VisitTextNode3End(this);
    }

    public string GetText()
    {
        return mText;
    }
}
