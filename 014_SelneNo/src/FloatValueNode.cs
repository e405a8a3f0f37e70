/// <summary>
/// Wraps one float under the Float value kind and formats it as text through the shared measure
/// format provider.
/// </summary>
internal sealed class FloatValueNode : ResourceHolder
{
    private readonly float number;

    public FloatValueNode(float value) : base(ValueKind2.Float)
    {
        number = value;
    }

    public float GetValue()
    {
        return number;
    }

    public override string ToString()
    {
        return string.Format(CssMeasure.FormatProvider, StringTable.GetString(1523000968), number);
    }
}
