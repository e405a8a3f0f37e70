/// <summary>
/// Stores one layer entry's properties: a name, a float position, size and angle, two ushort
/// values, and two single-byte values, each behind a plain getter and setter pair. No setter checks
/// or converts its input, so any value, including a null name or a negative size, is stored exactly
/// as given. Every field holds its type's default (a null name and zeros) until it is set.
/// </summary>
internal sealed class LayerItem
{
    private string name;
    private float x;
    private float y;
    private float width;
    private float height;
    private float angle;
    private ushort id;
    private ushort level;
    private byte flags;
    private byte visibility;

    internal string GetName()
    {
        return name;
    }

    internal void SetName(string value)
    {
        name = value;
    }

    internal float GetX()
    {
        return x;
    }

    internal void SetX(float value)
    {
        x = value;
    }

    internal float GetY()
    {
        return y;
    }

    internal void SetY(float value)
    {
        y = value;
    }

    internal float GetWidth()
    {
        return width;
    }

    internal void SetWidth(float value)
    {
        width = value;
    }

    internal float GetHeight()
    {
        return height;
    }

    internal void SetHeight(float value)
    {
        height = value;
    }

    internal float GetAngle()
    {
        return angle;
    }

    internal void SetAngle(float value)
    {
        angle = value;
    }

    internal ushort GetId()
    {
        return id;
    }

    internal void SetId(ushort value)
    {
        id = value;
    }

    internal ushort GetLevel()
    {
        return level;
    }

    internal void SetLevel(ushort value)
    {
        level = value;
    }

    internal byte GetFlags()
    {
        return flags;
    }

    internal void SetFlags(byte value)
    {
        flags = value;
    }

    internal byte GetVisibility()
    {
        return visibility;
    }

    internal void SetVisibility(byte value)
    {
        visibility = value;
    }
}
