/// <summary>
/// A shape record that carries a single unsigned 16-bit value, read and written through plain
/// accessors.
/// </summary>
internal sealed class ShortValueRecord : ShapeRecord5
{
    private ushort shortValue;

    internal ushort GetShortValue()
    {
        return this.shortValue;
    }

    internal void SetShortValue(ushort value)
    {
        this.shortValue = value;
    }
}
