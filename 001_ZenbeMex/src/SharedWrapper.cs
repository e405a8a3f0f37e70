/// <summary>
/// Thin EvalResult subclass that forwards each constructor to the base; Default is one shared
/// instance built from ValueKind3.cjcu.
/// </summary>
internal sealed class SharedWrapper : EvalResult
{
    internal SharedWrapper(ValueKind3 kind)
        : base(kind)
    {
    }

    internal SharedWrapper(ArgumentList3 arguments)
        : base(arguments)
    {
    }

    internal SharedWrapper(EvalResult source)
        : base(source)
    {
    }

    internal static readonly SharedWrapper Default = new SharedWrapper(ValueKind3.cjcu);
}
