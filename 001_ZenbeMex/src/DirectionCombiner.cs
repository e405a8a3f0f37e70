/// <summary>
/// Pops two values off the EvalStack and pushes True only if both are true, else False; one shared
/// Instance suffices.
/// </summary>
internal sealed class DirectionCombiner : NodeVisitorBase
{
    public DirectionCombiner()
    {
    }

    public static readonly DirectionCombiner Instance = new DirectionCombiner();

    public override void Execute(EvalStack stack)
    {
        CoordinateValue second = stack.Pop();
        CoordinateValue first = stack.Pop();
        stack.Push(first.IsTrue() && second.IsTrue() ? CoordinateValue.True : CoordinateValue.False);
    }
}
