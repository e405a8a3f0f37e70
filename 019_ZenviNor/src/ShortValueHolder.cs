/// <summary>
/// RecordBase3 record that holds one unsigned 16-bit value with get and set accessors.
/// </summary>
internal sealed class ShortValueHolder : RecordBase3
{
    private ushort shortValue;

    internal ushort GetShortValue()
    {
        return shortValue;
    }

    internal void SetShortValue(ushort value)
    {
        shortValue = value;
    }
}
