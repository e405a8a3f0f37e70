/// <summary>
/// Holds the metrics of a font.
/// </summary>
internal sealed class FontMetrics3
{
    /// <summary>
    /// This single-byte flag value starts at zero and changes only through SetFlags, with no
    /// masking or check of its bits.
    /// </summary>
    private byte flags;
    /// <summary>
    /// Null until SetWidths is called, and its length is not checked against glyphCount here.
    /// </summary>
    private short[] widths;
    /// <summary>
    /// The vertical metrics from here through weight and slant are unsigned and cannot hold
    /// negative values, so a signed source value must be converted before it is set.
    /// </summary>
    private uint ascender;
    private uint descender;
    private uint lineGap;
    private uint capHeight;
    private uint xHeight;
    private uint baseline;
    private uint weight;
    private uint slant;
    private short spacing;
    /// <summary>
    /// Null until SetExtendedHeader is called.
    /// </summary>
    private HeaderInfo2 extendedHeader;
    private uint glyphCount;
    /// <summary>
    /// Null until set, and like widths it is held by reference.
    /// </summary>
    private Header3[] nameRecords;
    /// <summary>
    /// The origin, offset and range values are signed, unlike the metrics above, so negative
    /// positions can be stored.
    /// </summary>
    private int originX;
    private int originY;
    private int offsetX;
    private int offsetY;
    private int rangeStart;
    private int rangeEnd;
    /// <summary>
    /// Checksum and revision are stored as given, and nothing in this class computes or verifies
    /// the checksum.
    /// </summary>
    private uint checksum;
    private uint revision;

    public byte GetFlags()
    {
        return flags;
    }

    public void SetFlags(byte value)
    {
        flags = value;
    }

    /// <summary>
    /// Returns the stored array itself, so writing into it changes this object's widths.
    /// </summary>
    public short[] GetWidths()
    {
        return widths;
    }

    /// <summary>
    /// Keeps the caller's array itself rather than a copy, so later changes to that array show
    /// through GetWidths.
    /// </summary>
    public void SetWidths(short[] value)
    {
        widths = value;
    }

    public uint GetAscender()
    {
        return ascender;
    }

    public void SetAscender(uint value)
    {
        ascender = value;
    }

    public uint GetDescender()
    {
        return descender;
    }

    public void SetDescender(uint value)
    {
        descender = value;
    }

    public uint GetLineGap()
    {
        return lineGap;
    }

    public void SetLineGap(uint value)
    {
        lineGap = value;
    }

    public uint GetCapHeight()
    {
        return capHeight;
    }

    public void SetCapHeight(uint value)
    {
        capHeight = value;
    }

    public uint GetXHeight()
    {
        return xHeight;
    }

    public void SetXHeight(uint value)
    {
        xHeight = value;
    }

    public uint GetBaseline()
    {
        return baseline;
    }

    public void SetBaseline(uint value)
    {
        baseline = value;
    }

    public uint GetWeight()
    {
        return weight;
    }

    public void SetWeight(uint value)
    {
        weight = value;
    }

    public uint GetSlant()
    {
        return slant;
    }

    public void SetSlant(uint value)
    {
        slant = value;
    }

    public uint GetGlyphCount()
    {
        return glyphCount;
    }

    public void SetGlyphCount(uint value)
    {
        glyphCount = value;
    }

    public HeaderInfo2 GetExtendedHeader()
    {
        return extendedHeader;
    }

    public void SetExtendedHeader(HeaderInfo2 value)
    {
        extendedHeader = value;
    }

    public short GetSpacing()
    {
        return spacing;
    }

    public void SetSpacing(short value)
    {
        spacing = value;
    }

    public Header3[] GetNameRecords()
    {
        return nameRecords;
    }

    /// <summary>
    /// Stores the array reference as given. A null value is accepted and is returned later by
    /// GetNameRecords.
    /// </summary>
    public void SetNameRecords(Header3[] value)
    {
        nameRecords = value;
    }

    public int GetOriginX()
    {
        return originX;
    }

    public void SetOriginX(int value)
    {
        originX = value;
    }

    public int GetOriginY()
    {
        return originY;
    }

    public void SetOriginY(int value)
    {
        originY = value;
    }

    public int GetOffsetX()
    {
        return offsetX;
    }

    public void SetOffsetX(int value)
    {
        offsetX = value;
    }

    public int GetOffsetY()
    {
        return offsetY;
    }

    public void SetOffsetY(int value)
    {
        offsetY = value;
    }

    public int GetRangeStart()
    {
        return rangeStart;
    }

    public void SetRangeStart(int value)
    {
        rangeStart = value;
    }

    public int GetRangeEnd()
    {
        return rangeEnd;
    }

    public void SetRangeEnd(int value)
    {
        rangeEnd = value;
    }

    public uint GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(uint value)
    {
        checksum = value;
    }

    public uint GetRevision()
    {
        return revision;
    }

    public void SetRevision(uint value)
    {
        revision = value;
    }
}
