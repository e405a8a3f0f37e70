/// <summary>
/// Pops one value from the evaluation stack and pushes its negation: False if the value is true,
/// True otherwise.
/// </summary>
internal sealed class TextDirectionVisitor : NodeVisitorBase
{
    public TextDirectionVisitor()
    {
    }

    public static readonly TextDirectionVisitor Instance = new TextDirectionVisitor();

    public override void Visit(EvalStack stack)
    {
        CoordinateValue value = stack.Pop();
        stack.Push(value.IsTrue() ? CoordinateValue.False : CoordinateValue.True);
    }
}
