/// <summary>
/// Stores one frame's header fields and serializes them as a 30-byte big-endian payload led by a
/// fixed constant, which ChecksummedBlock uses. Accessors map to fields as follows: GetTag to
/// sequenceNumber, GetFlags to delayNumerator, GetDpi to delayDenominator, GetCompression to
/// disposeOp and GetColorSpace to blendOp.
/// </summary>
internal sealed class ImageHeader5 : ChecksummedBlock
{
    private ushort delayDenominator;
    private int sequenceNumber;
    private int width;
    private int height;
    private int left;
    private int top;
    private ushort delayNumerator;
    private DisposeOp disposeOp;
    private BlendOp blendOp;

    public ImageHeader5()
    {
    }

    public int GetTag()
    {
        return sequenceNumber;
    }

    public void SetTag(int value)
    {
        sequenceNumber = value;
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

    public SelneNo.Rectangle GetBounds()
    {
        // Argument order is left, top, width, height.
        return new SelneNo.Rectangle(GetLeft(), GetTop(), GetWidth(), GetHeight());
    }

    public ushort GetFlags()
    {
        return delayNumerator;
    }

    public void SetFlags(ushort value)
    {
        delayNumerator = value;
    }

    public ushort GetDpi()
    {
        // A zero value reads as 100, so the payload never carries zero here.
        if (delayDenominator <= 0)
        {
            return 100;
        }

        return delayDenominator;
    }

    public void SetDpi(ushort value)
    {
        delayDenominator = value;
    }

    public DisposeOp GetCompression()
    {
        return disposeOp;
    }

    public void SetCompression(DisposeOp value)
    {
        disposeOp = value;
    }

    public BlendOp GetColorSpace()
    {
        return blendOp;
    }

    public void SetColorSpace(BlendOp value)
    {
        blendOp = value;
    }

    protected override byte[] GetPayload()
    {
        // Layout: constant at 0, tag at 4, width at 8, height at 12, left at 16, top at 20, the
        // two 16-bit values at 24 and 26, and the two enums as single bytes at 28 and 29.
        var byteArray = new byte[30];

        BigEndianConverter.WriteBytesBigEndianUInt32(0x6663544Cu, byteArray, 0);
        // Signed values are cast to uint, so -1 is written as FF FF FF FF.
        BigEndianConverter.WriteBytesBigEndianUInt32((uint) GetTag(), byteArray, 4);
        BigEndianConverter.WriteBytesBigEndianUInt32((uint) GetWidth(), byteArray, 8);
        BigEndianConverter.WriteBytesBigEndianUInt32((uint) GetHeight(), byteArray, 12);
        BigEndianConverter.WriteBytesBigEndianUInt32((uint) GetLeft(), byteArray, 16);
        BigEndianConverter.WriteBytesBigEndianUInt32((uint) GetTop(), byteArray, 20);
        BigEndianConverter.WriteBytesBigEndianUInt16(GetFlags(), byteArray, 24);
        BigEndianConverter.WriteBytesBigEndianUInt16(GetDpi(), byteArray, 26);
        byteArray[28] = (byte) GetCompression();
        byteArray[29] = (byte) GetColorSpace();
        return byteArray;
    }
}
