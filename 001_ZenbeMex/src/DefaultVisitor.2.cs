/// <summary>
/// Visitor whose ProcessNode only discards the top entry of the evaluation stack; Instance is one
/// shared copy.
/// </summary>
internal sealed class DefaultVisitor : NodeVisitorBase
{
    public DefaultVisitor()
    {
    }

    public static readonly DefaultVisitor Instance = new DefaultVisitor();

    public override void ProcessNode(EvalStack stack)
    {
        stack.Pop();
    }
}
