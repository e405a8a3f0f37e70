/// <summary>
/// Immutable float tagged as ValueKind5.Width. ToString formats it through a resource template
/// using WeightedOwner's culture.
/// </summary>
internal sealed class FloatValue6 : ResultBase
{
    private readonly float value;

    public FloatValue6(float size) : base(ValueKind5.Width)
    {
        value = size;
    }

    public float GetValue()
    {
        return value;
    }

    public override string ToString()
    {
        return string.Format(WeightedOwner.Culture, ResourceStrings2.GetString(-923582216), value);
    }
}
