/// <summary>
/// Holds the fields of a PNG image header and turns them into a 17-byte block. The constructor
/// copies the values from save settings and fixes the compression and filter methods at 0. Every
/// field can be changed through setters before GetBytes is called.
/// </summary>
internal sealed class PngHeader : Chunk
{
    /// <summary>
    ///                 Bit depth.
    /// </summary>
    private byte bitDepth;

    /// <summary>
    ///                 Color type.
    /// </summary>
    private ZenviNor.FileFormats.Png.PngColorType colorType;

    /// <summary>
    ///                 A compression method byte.
    /// </summary>
    private byte compressionMethod;

    /// <summary>
    ///                 Filter method byte.
    /// </summary>
    private byte filterMethod;

    /// <summary>
    ///                 Image width.
    /// </summary>
    private uint width;

    /// <summary>
    ///                 A interlace method byte.
    /// </summary>
    private byte interlaceMethod;

    /// <summary>
    ///                 Image height.
    /// </summary>
    private uint height;

    public PngHeader(PngSaveSettings settings)
    {
        this.bitDepth = settings.GetBitDepth();
        this.colorType = settings.GetColorType();
        this.compressionMethod = 0;
        this.filterMethod = 0;
        this.width = settings.GetPixelWidth();
        // The height and interlace fields take these settings values as they stand, and each can
        // be replaced through its setter.
        this.height = settings.GetGamma();
        this.interlaceMethod = settings.GetSRgbFlag();
    }

    public byte GetBitDepth()
    {
        return bitDepth;
    }

    public void SetBitDepth(byte value)
    {
        bitDepth = value;
    }

    public ZenviNor.FileFormats.Png.PngColorType GetColorType()
    {
        return colorType;
    }

    public void SetColorType(ZenviNor.FileFormats.Png.PngColorType value)
    {
        colorType = value;
    }

    public byte GetCompressionMethod()
    {
        return compressionMethod;
    }

    public void SetCompressionMethod(byte value)
    {
        compressionMethod = value;
    }

    public byte GetFilterMethod()
    {
        return filterMethod;
    }

    public void SetFilterMethod(byte value)
    {
        filterMethod = value;
    }

    public uint GetWidth()
    {
        return width;
    }

    public void SetWidth(uint value)
    {
        width = value;
    }

    public byte GetInterlaceMethod()
    {
        return interlaceMethod;
    }

    public void SetInterlaceMethod(byte value)
    {
        interlaceMethod = value;
    }

    public uint GetHeight()
    {
        return height;
    }

    public void SetHeight(uint value)
    {
        height = value;
    }

    /// <returns>The header as array of bytes.</returns>
    protected override byte[] GetBytes()
    {
        // Layout: a fixed 32-bit value at offset 0, then the height field at 4 and the width field
        // at 8, each written big-endian. Single bytes follow at 12 through 16 for bit depth, color
        // type, compression, filter and interlace, so 4 + 4 + 4 + 5 = 17 bytes.
        byte[] bytes = new byte[17];
        BigEndianConverter.WriteUInt32BigEndian(1229472850, bytes, 0);
        BigEndianConverter.WriteUInt32BigEndian(height, bytes, 4);
        BigEndianConverter.WriteUInt32BigEndian(width, bytes, 8);
        bytes[12] = bitDepth;
        bytes[13] = (byte)colorType;
        bytes[14] = compressionMethod;
        bytes[15] = filterMethod;
        bytes[16] = interlaceMethod;
        return bytes;
    }
}
