/// <summary>
/// Holds the fields of an image-drawing record: a GridBox reference, width and height, four edge
/// coordinates, two flag words, two lengths, a DibColorUsage, a RasterOperation, two extra ints and
/// an ImageBlock. The setters store values without validation. Equals, GetHashCode and ToString
/// cover the base state plus every one of these fields.
/// </summary>
internal sealed class ExtendedRecord5 : ImageOptionsBase2
{
    /// <summary>
    /// May be null; equality uses object.Equals and hashing substitutes 0.
    /// </summary>
    private GridBox primaryRef;
    private int width;
    private int height;
    /// <summary>
    /// The four edge values are stored independently of width and height, and nothing keeps them
    /// consistent.
    /// </summary>
    private int left;
    private int top;
    private int right;
    private int bottom;
    /// <summary>
    /// The unsigned fields are hashed by reinterpreting their bits as int, so 0xFFFFFFFF
    /// contributes -1.
    /// </summary>
    private uint flagsA;
    private uint flagsB;
    private uint lengthA;
    private uint lengthB;
    /// <summary>
    /// Typed as DibColorUsage, and compared and hashed by its enum value.
    /// </summary>
    private DibColorUsage handle;
    private RasterOperation mode;
    private int extraA;
    private int extraB;
    /// <summary>
    /// May be null, handled like primaryRef in equality and hashing.
    /// </summary>
    private ImageBlock tag;

    public GridBox GetPrimaryRef()
    {
        return primaryRef;
    }

    public void SetPrimaryRef(GridBox value)
    {
        primaryRef = value;
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public int GetHeight()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        height = value;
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

    public int GetRight()
    {
        return right;
    }

    public void SetRight(int value)
    {
        right = value;
    }

    public int GetBottom()
    {
        return bottom;
    }

    public void SetBottom(int value)
    {
        bottom = value;
    }

    public uint GetFlagsA()
    {
        return flagsA;
    }

    public void SetFlagsA(uint value)
    {
        flagsA = value;
    }

    public uint GetFlagsB()
    {
        return flagsB;
    }

    public void SetFlagsB(uint value)
    {
        flagsB = value;
    }

    public uint GetLengthA()
    {
        return lengthA;
    }

    public void SetLengthA(uint value)
    {
        lengthA = value;
    }

    public uint GetLengthB()
    {
        return lengthB;
    }

    public void SetLengthB(uint value)
    {
        lengthB = value;
    }

    public DibColorUsage GetHandle()
    {
        return handle;
    }

    public void SetHandle(DibColorUsage value)
    {
        handle = value;
    }

    public RasterOperation GetMode()
    {
        return mode;
    }

    public void SetMode(RasterOperation value)
    {
        mode = value;
    }

    public int GetExtraA()
    {
        return extraA;
    }

    public void SetExtraA(int value)
    {
        extraA = value;
    }

    public int GetExtraB()
    {
        return extraB;
    }

    public void SetExtraB(int value)
    {
        extraB = value;
    }

    public ImageBlock GetTag()
    {
        return tag;
    }

    public void SetTag(ImageBlock value)
    {
        tag = value;
    }

    /// <summary>
    /// Passes 17 arguments to the resource format string: the base text first, then the 16 fields
    /// in declaration order. A placeholder index above 16 would make string.Format throw
    /// FormatException.
    /// </summary>
    public override string ToString()
    {
        return string.Format(
            ResourceStrings2.GetString(-923736334),
            new object[]
            {
                base.ToString(),
                GetPrimaryRef(),
                GetWidth(),
                GetHeight(),
                GetLeft(),
                GetTop(),
                GetRight(),
                GetBottom(),
                GetFlagsA(),
                GetFlagsB(),
                GetLengthA(),
                GetLengthB(),
                GetHandle(),
                GetMode(),
                GetExtraA(),
                GetExtraB(),
                GetTag()
            });
    }

    /// <summary>
    /// EqualsBase is checked first and the chain short-circuits; the reference fields use
    /// object.Equals, so two nulls count as equal.
    /// </summary>
    protected bool IsEqualTo(ExtendedRecord5 other)
    {
        return EqualsBase(other)
            && object.Equals(primaryRef, other.primaryRef)
            && width == other.width
            && height == other.height
            && left == other.left
            && top == other.top
            && right == other.right
            && bottom == other.bottom
            && flagsA == other.flagsA
            && flagsB == other.flagsB
            && lengthA == other.lengthA
            && lengthB == other.lengthB
            && handle == other.handle
            && mode == other.mode
            && extraA == other.extraA
            && extraB == other.extraB
            && object.Equals(tag, other.tag);
    }

    /// <summary>
    /// Null gives false and the same reference gives true. Any other runtime type is rejected
    /// before the cast.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsEqualTo((ExtendedRecord5)obj);
    }

    /// <summary>
    /// Multiply-by-397-then-XOR over the same fields IsEqualTo compares; unchecked lets the
    /// products wrap. For example, base hash 0, null primaryRef, width 5 and height 3 give 0, then
    /// 5, then 5*397 ^ 3 = 1986.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            int hash = base.GetHashCode();
            hash = (hash * 397) ^ (primaryRef != null ? primaryRef.GetHashCode() : 0);
            hash = (hash * 397) ^ width;
            hash = (hash * 397) ^ height;
            hash = (hash * 397) ^ left;
            hash = (hash * 397) ^ top;
            hash = (hash * 397) ^ right;
            hash = (hash * 397) ^ bottom;
            hash = (hash * 397) ^ (int)flagsA;
            hash = (hash * 397) ^ (int)flagsB;
            hash = (hash * 397) ^ (int)lengthA;
            hash = (hash * 397) ^ (int)lengthB;
            hash = (hash * 397) ^ (int)handle;
            hash = (hash * 397) ^ (int)mode;
            hash = (hash * 397) ^ extraA;
            hash = (hash * 397) ^ extraB;
            hash = (hash * 397) ^ (tag != null ? tag.GetHashCode() : 0);
            return hash;
        }
    }
}
