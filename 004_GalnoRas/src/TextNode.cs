/// <summary>
/// Holds an immutable string and, when visited, wraps the base class traversal between the
/// visitor's EnterNode and LeaveNode calls.
/// </summary>
internal sealed class TextNode : NodeContainer
{
    private readonly string text;

    public TextNode(string _value)
    {
        text = _value;
    }

    public override void __n4147f3fc868007add1018fed(ElementVisitor2 _visitor)
    {
        _visitor.EnterNode(this);

        base.__n4147f3fc868007add1018fed(_visitor);

        _visitor.LeaveNode(this);
    }

    public string GetText() => text;
}
