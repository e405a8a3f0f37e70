/// <summary>
/// Wraps a 16-bit flag word and tests single bits: bit 0 visible, bit 1 locked, bit 2 hidden, bit 3
/// selected, bit 4 frozen. GetHighByte returns bits 8–15, so 0x0312 reads as locked and frozen with
/// high byte 3.
/// </summary>
internal sealed class AttributeFlags
{
    private ushort properties;

    public AttributeFlags(ushort properties)
    {
        this.properties = properties;
    }

    public ushort GetValue()
    {
        return properties;
    }

    public bool IsVisible()
    {
        return (properties & 1) != 0;
    }

    public bool IsLocked()
    {
        return (properties & 2) != 0;
    }

    public bool IsHidden()
    {
        return (properties & 4) != 0;
    }

    public bool IsSelected()
    {
        return (properties & 8) != 0;
    }

    public bool IsFrozen()
    {
        return (properties & 0x10) != 0;
    }

    public byte GetHighByte()
    {
        return (byte)(properties >> 8);
    }
}
