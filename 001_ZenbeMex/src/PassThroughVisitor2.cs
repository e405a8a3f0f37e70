/// <summary>
/// Pops an integer index, then a coordinate value, from the evaluation stack and stores that value
/// at the index; Instance is one shared object.
/// </summary>
internal sealed class PassThroughVisitor2 : NodeVisitorBase
{
    public PassThroughVisitor2()
    {
    }

    public static readonly PassThroughVisitor2 Instance = new PassThroughVisitor2();

    public override void Process(EvalStack stack)
    {
        int index = stack.Pop().ToInt32();
        CoordinateValue value = stack.Pop();
        stack.Store(index, value);
    }
}
