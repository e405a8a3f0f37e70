internal sealed class FloatOperand : ResourceHolder
{
    private readonly float value;
    public FloatOperand(float value) : base(ValueKind2.Float)
    {
        this.value = value;
    }

    public float GetValue()
    {
        return value;
    }

    public override string ToString()
    {
        // Formats the value with the CssMeasure.dayp format provider.
        return string.Format(CssMeasure.dayp, StringTable.GetString(1523001253), GetValue());
    }
}
