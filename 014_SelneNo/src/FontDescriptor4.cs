/// <summary>
/// A plain mutable record of fourteen values: an offset, two 16-bit sizes, eight bytes, two strings
/// and a 16-bit code page, each with a getter and setter. The two shorter constructors chain to the
/// full one. They default the second string to empty and the code page to 0.
/// </summary>
internal sealed class FontDescriptor4
{
    private uint offset;

    private ushort width;

    private ushort height;

    private byte red;

    private byte green;

    private byte blue;

    private byte alpha;

    private byte style;

    private byte weight;

    private byte decoration;

    private byte charset;

    private string familyName;

    private string fullName;

    private ushort codePage;

    /// <summary>
    /// faceName defaults to string.Empty and reserved defaults to 0.
    /// </summary>
    public FontDescriptor4(uint offset, ushort hotSpotX, ushort hotSpotY, byte rBgr, byte gBgr, byte bBgr, byte rFroRed, byte gFroGreen, byte bFroRed, byte xorSizeInWords, byte andSizeInWords, string device)
        : this(offset, hotSpotX, hotSpotY, rBgr, gBgr, bBgr, rFroRed, gFroGreen, bFroRed, xorSizeInWords, andSizeInWords, device, string.Empty, 0)
    {
    }

    public FontDescriptor4(uint offset, ushort hotSpotX, ushort hotSpotY, byte rBgr, byte gBgr, byte bBgr, byte rFroRed, byte gFroGreen, byte bFroRed, byte xorSizeInWords, byte andSizeInWords, string device, string faceName)
        : this(offset, hotSpotX, hotSpotY, rBgr, gBgr, bBgr, rFroRed, gFroGreen, bFroRed, xorSizeInWords, andSizeInWords, device, faceName, 0)
    {
    }

    /// <summary>
    /// Values are stored by position, not by parameter name. hotSpotX and hotSpotY go to width and
    /// height, and rBgr, gBgr and bBgr go to red, green and blue. rFroRed goes to alpha, gFroGreen
    /// to style, bFroRed to weight, xorSizeInWords to decoration and andSizeInWords to charset.
    /// device goes to familyName, faceName to fullName and reserved to codePage.
    /// </summary>
    public FontDescriptor4(uint offset, ushort hotSpotX, ushort hotSpotY, byte rBgr, byte gBgr, byte bBgr, byte rFroRed, byte gFroGreen, byte bFroRed, byte xorSizeInWords, byte andSizeInWords, string device, string faceName, ushort reserved)
    {
        this.offset = offset;
        width = hotSpotX;
        height = hotSpotY;
        red = rBgr;
        green = gBgr;
        blue = bBgr;
        alpha = rFroRed;
        style = gFroGreen;
        weight = bFroRed;
        decoration = xorSizeInWords;
        charset = andSizeInWords;
        // familyName receives device. With the 12-argument constructor, fullName is an empty
        // string rather than null.
        familyName = device;
        fullName = faceName;
        codePage = reserved;
    }

    public uint GetOffset()
    {
        return offset;
    }

    /// <summary>
    /// None of the setters checks ranges; each value is stored as given.
    /// </summary>
    public void SetOffset(uint value)
    {
        offset = value;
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

    public byte GetRed()
    {
        return red;
    }

    public void SetRed(byte value)
    {
        red = value;
    }

    public byte GetGreen()
    {
        return green;
    }

    public void SetGreen(byte value)
    {
        green = value;
    }

    public byte GetBlue()
    {
        return blue;
    }

    public void SetBlue(byte value)
    {
        blue = value;
    }

    public byte GetAlpha()
    {
        return alpha;
    }

    public void SetAlpha(byte value)
    {
        alpha = value;
    }

    public byte GetStyle()
    {
        return style;
    }

    public void SetStyle(byte value)
    {
        style = value;
    }

    public byte GetWeight()
    {
        return weight;
    }

    public void SetWeight(byte value)
    {
        weight = value;
    }

    public byte GetDecoration()
    {
        return decoration;
    }

    public void SetDecoration(byte value)
    {
        decoration = value;
    }

    public byte GetCharset()
    {
        return charset;
    }

    public void SetCharset(byte value)
    {
        charset = value;
    }

    public string GetFamilyName()
    {
        return familyName;
    }

    public void SetFamilyName(string value)
    {
        familyName = value;
    }

    public string GetFullName()
    {
        return fullName;
    }

    public void SetFullName(string value)
    {
        fullName = value;
    }

    public ushort GetCodePage()
    {
        return codePage;
    }

    public void SetCodePage(ushort value)
    {
        codePage = value;
    }
}
