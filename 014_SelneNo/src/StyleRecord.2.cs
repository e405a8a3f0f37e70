/// <summary>
/// Plain record of layout, style and position values. Every setter stores its value with no
/// validation and no derived state, so fields left unset stay zero or null. The words and segments
/// arrays and the brush are kept by reference, so later changes made by the caller show through the
/// getters.
/// </summary>
internal sealed class StyleRecord
{
    private byte flags;
    private short[] words;
    private uint id;
    private uint offset;
    private uint length;
    private uint left;
    private uint top;
    private uint right;
    private uint bottom;
    private uint pitch;
    private short weight;
    private Jpeg2000Parameters brush;
    private uint color;
    private EntryTable2[] segments;
    private int x;
    private int y;
    private int depth;
    private int rotation;
    private int scale;
    private int spacing;
    private uint origin;
    private uint extent;

    #region Public methods

    public byte GetFlags()
    {
        return flags;
    }

    public void SetFlags(byte value)
    {
        flags = value;
    }

    public short[] GetWords()
    {
        return words;
    }

    public void SetWords(short[] value)
    {
        words = value;
    }

    public uint GetId()
    {
        return id;
    }

    public void SetId(uint value)
    {
        id = value;
    }

    public uint GetOffset()
    {
        return offset;
    }

    public void SetOffset(uint value)
    {
        offset = value;
    }

    public uint GetLength()
    {
        return length;
    }

    public void SetLength(uint value)
    {
        length = value;
    }

    public uint GetLeft()
    {
        return left;
    }

    public void SetLeft(uint value)
    {
        left = value;
    }

    public uint GetTop()
    {
        return top;
    }

    public void SetTop(uint value)
    {
        top = value;
    }

    public uint GetRight()
    {
        return right;
    }

    public void SetRight(uint value)
    {
        right = value;
    }

    public uint GetBottom()
    {
        return bottom;
    }

    public void SetBottom(uint value)
    {
        bottom = value;
    }

    public uint GetPitch()
    {
        return pitch;
    }

    public void SetPitch(uint value)
    {
        pitch = value;
    }

    public uint GetColor()
    {
        return color;
    }

    public void SetColor(uint value)
    {
        color = value;
    }

    public Jpeg2000Parameters GetBrush()
    {
        return brush;
    }

    public void SetBrush(Jpeg2000Parameters value)
    {
        brush = value;
    }

    public short GetWeight()
    {
        return weight;
    }

    public void SetWeight(short value)
    {
        weight = value;
    }

    public EntryTable2[] GetSegments()
    {
        return segments;
    }

    public void SetSegments(EntryTable2[] value)
    {
        segments = value;
    }

    public int GetX()
    {
        return x;
    }

    public void SetX(int value)
    {
        x = value;
    }

    public int GetY()
    {
        return y;
    }

    public void SetY(int value)
    {
        y = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public int GetRotation()
    {
        return rotation;
    }

    public void SetRotation(int value)
    {
        rotation = value;
    }

    public int GetScale()
    {
        return scale;
    }

    public void SetScale(int value)
    {
        scale = value;
    }

    public int GetSpacing()
    {
        return spacing;
    }

    public void SetSpacing(int value)
    {
        spacing = value;
    }

    public uint GetOrigin()
    {
        return origin;
    }

    public void SetOrigin(uint value)
    {
        origin = value;
    }

    public uint GetExtent()
    {
        return extent;
    }

    public void SetExtent(uint value)
    {
        extent = value;
    }

    #endregion
}
