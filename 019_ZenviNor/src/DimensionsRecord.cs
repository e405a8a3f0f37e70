/// <summary>
/// Record holding a width and a height.
/// </summary>
internal sealed class DimensionsRecord : ShallowCloneable
{
    private ushort _width;
    private ushort _height;

    /// <summary>
    /// Width and height are unsigned 16-bit values, so they range from 0 to 65535 and are never
    /// negative.
    /// </summary>
    internal ushort GetWidth()
    {
        return _width;
    }

    internal void SetWidth(ushort value)
    {
        _width = value;
    }

    internal ushort GetHeight()
    {
        return _height;
    }

    internal void SetHeight(ushort value)
    {
        _height = value;
    }
}
