/// <summary>
/// Holds one float tagged as ValueKind5.Float; ToString formats it with a resource-string pattern
/// and WeightedOwner.Culture.
/// </summary>
internal sealed class FloatTagValue : ResultBase
{
    private readonly float value;
    public FloatTagValue(float a) : base(ValueKind5.Float)
    {
        this.value = a;
    }
    public float GetValue()
    {
        FloatTagValue local = this;
        return local.value;
    }
    public override string ToString()
    {
        return string.Format(WeightedOwner.Culture, ResourceStrings2.GetString(-923578481), this.GetValue());
    }
}
