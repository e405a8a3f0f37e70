/// <summary>
/// A fixed-size binary record of ten fields: left and top as ints, width and height as 16-bit
/// values, a ColorDepthKind style, flags, x, y, offset and length, each with a get and set pair.
/// WriteTo writes the record size first, then the fields in declaration order. GetKind computes its
/// value from style, height and offset instead of storing it.
/// </summary>
internal sealed class ShapeRecord : DrawingRecord2
{
    private int left;
    private int top;
    private ushort width;
    private ushort height;
    private ColorDepthKind style;
    private uint flags;
    private int x;
    private int y;
    private uint offset;
    private uint length;

    public ShapeRecord()
    {
    }

    /// <summary>
    /// Byte count: 4 for the size, then 4+4+2+2, then six 4-byte fields, giving 40 and matching
    /// GetSize. The unsigned values are cast to signed types of the same width, which keeps their
    /// bits, so a width of 65535 is written as the two bytes of -1.
    /// </summary>
    public override void WriteTo(System.IO.BinaryWriter writer)
    {
        writer.Write(GetSize());
        writer.Write(left);
        writer.Write(top);
        writer.Write((short)width);
        writer.Write((short)height);
        writer.Write((int)style);
        writer.Write((int)flags);
        writer.Write(x);
        writer.Write(y);
        writer.Write((int)offset);
        writer.Write((int)length);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetKind()
    {
        // Recomputed on every call from the current style, height and offset, so the setters
        // change the result immediately.
        return ImageCodecHelper.ComputeRowBytes(style, (int)height, (int)offset);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetSize()
    {
        return 40;
    }

    public int GetLeft()
    {
        return left;
    }

    public void SetLeft(int value)
    {
        left = value;
    }

    public int GetTop()
    {
        return top;
    }

    public void SetTop(int value)
    {
        top = value;
    }

    public ushort GetWidth()
    {
        return width;
    }

    public void SetWidth(ushort value)
    {
        width = value;
    }

    public ushort GetHeight()
    {
        return height;
    }

    public void SetHeight(ushort value)
    {
        height = value;
    }

    public ColorDepthKind GetStyle()
    {
        return style;
    }

    public void SetStyle(ColorDepthKind value)
    {
        style = value;
    }

    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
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
}
