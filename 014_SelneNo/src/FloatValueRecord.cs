/// <summary>
/// Wraps one float fixed at construction and tagged with kind dqmp. ToString formats the value with
/// the CssMeasure.dayp provider and a format from the string table.
/// </summary>
internal sealed class FloatValueRecord : ResourceHolder
{
    private readonly float floatValue;

    public FloatValueRecord(float value)
        : base(ValueKind2.dqmp)
    {
        floatValue = value;
    }

    public float GetValue()
    {
        return floatValue;
    }

    public override string ToString()
    {
        return string.Format(CssMeasure.dayp, StringTable.GetString(1523001310), GetValue());
    }
}
