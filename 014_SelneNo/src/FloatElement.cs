/// <summary>
/// Wraps one float under the Float value kind; ToString formats it with CssMeasure's invariant
/// format provider and a stored format string.
/// </summary>
internal sealed class FloatElement : ResourceHolder
{
    private float value;

    public FloatElement(float value) : base(ValueKind2.Float)
    {
        this.value = value;
    }

    public float GetValue()
    {
        return value;
    }

    public override string ToString()
    {
        return string.Format(CssMeasure.InvariantFormat, StringTable.GetString(1523000888), new object[] { value });
    }
}
