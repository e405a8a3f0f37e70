/// <summary>
/// Shared visitor whose ProcessNode passes CoordinateValue.Zero to the stack's back method.
/// </summary>
internal sealed class SimpleRecordVisitor : NodeVisitorBase
{
    public static readonly SimpleRecordVisitor Instance = new SimpleRecordVisitor();

    public override void ProcessNode(EvalStack stack)
    {
        stack.back(CoordinateValue.Zero);
    }
}
