/// <summary>
/// A condition that ignores the styles and always returns the value given at construction. ToString
/// picks one of two table strings by that value, and IsVolatile returns false.
/// </summary>
internal sealed class BoolConstant : FieldCondition
{
    private readonly bool value;

    internal BoolConstant(bool value)
    {
        this.value = value;
    }

    internal override bool Evaluate(StyleSet3 styles)
    {
        return value;
    }

    public override string ToString()
    {
        if (!value)
        {
            return StringTable.cgza(1247031870);
        }

        return StringTable.cgza(1247031850);
    }

    protected override bool IsVolatile()
    {
        return default;
    }
}
