/// <summary>
/// Wraps a single float tagged ValueKind5.Float and formats it with a resource format string under
/// WeightedOwner.Culture.
/// </summary>
internal sealed class FloatValue3 : ResultBase
{
    private float value;

    public FloatValue3(float value) : base(ValueKind5.Float)
    {
        this.value = value;
    }

    public float GetValue()
    {
        return value;
    }

    public override string ToString()
    {
        return string.Format(WeightedOwner.Culture, ResourceStrings2.GetString(-923578593), value);
    }
}
