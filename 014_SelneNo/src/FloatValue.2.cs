/// <summary>
/// Holds one float tagged ValueKind2.AntiAliasGridFit. ToString formats it with
/// CssMeasure.InvariantFormat and a format string from StringTable.
/// </summary>
internal sealed class FloatValue : ResourceHolder
{
    private readonly float value;

    public FloatValue(float width) : base(ValueKind2.AntiAliasGridFit)
    {
        this.value = width;
    }

    public float GetValue()
    {
        return this.value;
    }

    public override string ToString()
    {
        return string.Format(
            CssMeasure.InvariantFormat,
            StringTable.GetString(1523001238),
            this.GetValue());
    }
}
