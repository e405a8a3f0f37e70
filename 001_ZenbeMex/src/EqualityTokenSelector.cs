/// <summary>
/// Singleton visitor that pops two stack values and pushes True only when their GetValue results
/// are the same reference, otherwise False.
/// </summary>
internal sealed class EqualityTokenSelector : NodeVisitorBase
{
    public EqualityTokenSelector()
    {
    }

    public static readonly EqualityTokenSelector Instance = new EqualityTokenSelector();

    public override void ChooseByEquality(EvalStack stack)
    {
        CoordinateValue first = stack.Pop();
        CoordinateValue second = stack.Pop();
        stack.Push(ReferenceEquals(second.GetValue(), first.GetValue()) ? CoordinateValue.True : CoordinateValue.False);
    }
}
