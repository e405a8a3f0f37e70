/// <summary>
/// Function that takes exactly one numeric argument and returns its value cast to int, so the
/// fraction is dropped toward zero (3.7 gives 3 and -3.7 gives -3). The result is built by
/// NumericFormat.Create with the argument passed in.
/// </summary>
internal sealed class SingleArgumentFunction : FunctionBase
{
    public SingleArgumentFunction()
    {
    }

    protected override FieldValueBase Evaluate(NodeList3 args)
    {
        return NumericFormat.Create(args[0], (double)(int)args[0].GetNumber());
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    protected override int GetMinArgs()
    {
        return 1;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    protected override int GetMaxArgs()
    {
        return 1;
    }

    protected override bool AcceptsKind(ArgKind kind)
    {
        return (kind == ArgKind.Number);
    }
}
