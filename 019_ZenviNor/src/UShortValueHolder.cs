/// <summary>
/// Holds one unsigned 16-bit value, 0 to 65535, as a ShapeRecord5, starting at zero.
/// </summary>
internal sealed class UShortValueHolder : ShapeRecord5
{
    private ushort data;

    internal ushort GetValue()
    {
        return data;
    }

    internal void SetValue(ushort value)
    {
        data = value;
    }
}
