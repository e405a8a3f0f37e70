/// <summary>
/// Holds five 16-bit measurements plus two integers derived from them, and reads and writes the
/// five measurements in one fixed order. Read peeks at the first 16-bit value to pick a leaf or
/// container reader. Because ReadFields also reads that value first into Top, a non-negative Top
/// marks a leaf and a negative one a container, which IsNegative reports. Color and Style are not
/// serialised and are filled by Offset or their own setters.
/// </summary>
internal abstract class BorderSpec3
{
    private short top;

    private short right;

    private short bottom;

    private short left;

    private short spacing;

    private int color;

    private int style;
    public abstract void Write(ByteWriter param1);

    protected BorderSpec3()
    {
    }

    /// <summary>
    /// Writes Top, Right, Left and Bottom in that order and then Spacing, which must stay in step
    /// with the order ReadFields uses.
    /// </summary>
    public void Write2(ByteWriter writer)
    {
        writer.WriteShort(Top());
        writer.WriteShort(Right());
        writer.WriteShort(Left());
        writer.WriteShort(Bottom());
        writer.WriteShort(Spacing());
    }

    public static BorderSpec3 Read(BinaryInput stream)
    {
        short marker = stream.ReadInt16();
        // Steps back two bytes so the chosen reader starts at the marker again; setting Position
        // requires a seekable base stream.
        stream.BaseStream.Position -= 2L;
        if (marker >= 0)
        {
            return LeafNode2.ReadLeaf(stream);
        }
        return ContainerNode6.ReadContainer(stream);
    }

    protected void ReadFields(BinaryInput stream)
    {
        Top(stream.ReadInt16());
        Right(stream.ReadInt16());
        Left(stream.ReadInt16());
        Bottom(stream.ReadInt16());
        Spacing(stream.ReadInt16());
    }

    /// <summary>
    /// Example: with Right 100, h1 10 and w1 25, Color becomes 90 and Style 115; the arithmetic is
    /// done in int, so the shorts cannot overflow here.
    /// </summary>
    public void Offset(short h1, short w1)
    {
        Color(Right() - h1);
        Style(Color() + w1);
    }

    /// <summary>
    /// A Top of zero counts as empty, which is separate from the sign test that picks leaf or
    /// container.
    /// </summary>
    public bool IsEmpty()
    {
        return Top() == 0;
    }

    public bool IsNegative()
    {
        return Top() < 0;
    }

    public short Top()
    {
        return top;
    }

    public void Top(short top)
    {
        this.top = top;
    }

    public short Right()
    {
        return right;
    }

    public void Right(short right)
    {
        this.right = right;
    }

    public short Bottom()
    {
        return bottom;
    }

    public void Bottom(short bottom)
    {
        this.bottom = bottom;
    }

    public short Left()
    {
        return left;
    }

    public void Left(short left)
    {
        this.left = left;
    }

    public short Spacing()
    {
        return spacing;
    }

    public void Spacing(short spacing)
    {
        this.spacing = spacing;
    }

    public int Color()
    {
        return color;
    }

    public void Color(int color)
    {
        this.color = color;
    }

    public int Style()
    {
        return style;
    }

    public void Style(int style)
    {
        this.style = style;
    }
}
