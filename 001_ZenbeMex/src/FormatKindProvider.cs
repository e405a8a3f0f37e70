/// <summary>
/// Shape element whose CreateNode always returns node kind 5.
/// </summary>
internal sealed class FormatKindProvider : ShapeElement
{
    public FormatKindProvider() : base() { }
    internal override NodeKind CreateNode()
    {
        return (NodeKind)5;
    }
}
