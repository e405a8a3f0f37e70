/// <summary>
/// Calls MeasureContext.fbzh with context.avpy() scaled by 0.01 (250 becomes 2.5) and fbzl() plus
/// 2, and reports order 1.
/// </summary>
internal sealed class ScaledOutline : tot
{
    public ScaledOutline()
    {
    }

    protected override FieldResult TransformShape(MeasureContext context)
    {
        return MeasureContext.fbzh(context, context.avpy() * 0.01, context.fbzl() + 2);
    }

    internal override int GetOrder()
    {
        return 1;
    }
}
