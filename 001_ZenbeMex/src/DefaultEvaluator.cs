/// <summary>
/// Takes exactly one argument and accepts only Reference mode. It converts the argument to a number
/// and truncates it toward zero through an int cast, returning it as a double: 3.7 gives 3.0 and
/// -2.5 gives -2.0.
/// </summary>
internal sealed class DefaultEvaluator : BinaryOperatorBase2
{
    public DefaultEvaluator()
    {
    }

    protected override FieldResult Evaluate(ArgumentList2 args)
    {
        return MeasureContext.CreateResult(args[0], (double)(int)args[0].ToNumber());
    }

    protected override int MinArgs
    {
        get { return 1; }
    }

    protected override int MaxArgs
    {
        get { return 1; }
    }

    protected override bool Accepts(ModeFlag2 mode)
    {
        return mode == ModeFlag2.Reference;
    }
}
