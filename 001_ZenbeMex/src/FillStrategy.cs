/// <summary>
/// Abstract fill with one factory: Create returns a ZeroFill when MathUtil.efpi accepts the value,
/// and otherwise a ConstantFill holding it.
/// </summary>
internal abstract class FillStrategy
{
    public abstract void Apply(AnchorPoint start, AnchorPoint end, ContextSource context);

    public abstract bool IsSolid();

    public static FillStrategy Create(float value)
    {
        if (MathUtil.efpi(value)) {
            return new ZeroFill();
        }
        return new ConstantFill(value);
    }
}
