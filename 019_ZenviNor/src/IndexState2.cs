/// <summary>
/// Holds an unsigned 16-bit value; since it can't be negative, IsPositive and IsZero always give
/// opposite answers.
/// </summary>
internal sealed class IndexState2 : RecordBase3
{
    private ushort value;

    internal ushort GetValue()
    {
        return value;
    }

    internal void SetValue(ushort newValue)
    {
        value = newValue;
    }

    internal bool IsPositive()
    {
        return GetValue() > 0;
    }

    internal bool IsZero()
    {
        return GetValue() == 0;
    }
}
