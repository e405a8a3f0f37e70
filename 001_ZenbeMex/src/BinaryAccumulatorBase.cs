/// <summary>
/// Fixes shared settings for its subclasses: the Block3 base receives 1 after the context and kind,
/// decoders are new LinkValidator instances, arity is 1, and the limits span a fixed negative value
/// to int.MaxValue.
/// </summary>
internal abstract class BinaryAccumulatorBase : Block3
{
    protected BinaryAccumulatorBase(Context context, int kind) : base(context, kind, 1)
    {
    }

    internal override Block2 CreateDecoder()
    {
        return new LinkValidator();
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override LimitKind MinValue()
    {
        return (LimitKind)(-2147483644);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override LimitKind MaxValue()
    {
        return (LimitKind)int.MaxValue;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetArity()
    {
        return 1;
    }
}
