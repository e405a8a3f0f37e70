/// <summary>Represents a float value</summary>
internal sealed class FloatValue4 : ResultBase
{
    private readonly float _value;

    /// <summary>
    /// Every instance is tagged with ValueKind5.FieldBreak, whatever float it holds.
    /// </summary>
    public FloatValue4(float value) : base(ValueKind5.FieldBreak)
    {
        _value = value;
    }

    public float GetValue()
    {
        return _value;
    }

    public override string ToString()
    {
        // Formats the value with WeightedOwner.Culture instead of the current thread culture.
        return string.Format(WeightedOwner.Culture, ResourceStrings2.GetString(-923578468), GetValue());
    }
}
