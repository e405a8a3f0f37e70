/*
 * Holds PNG header fields, either copied from an image or set one at a time, and serializes them
 * into a 17-byte payload for the checksummed block base class.
 */
using SelneNo.FileFormats.Png;
/// <summary>
/// <para>&#1057;&#1087;&#1077;&#1094;&#1080;&#1092;&#1080;&#1082;&#1072;&#1094;&#1080;&#1080; IHDR-&#1073;&#1083;&#1086;&#1082;&#1072;.</para>
/// </summary>
internal sealed class PngHeaderChunk : ChecksummedBlock
{
    private byte bitDepth;
    private PngColorType colorType;
    private byte compressionMethod;
    private byte filterMethod;
    private uint height;
    private byte interlaceMethod;
    private uint width;

    /// <summary>
    /// Copies the image's size, depth, color type and progressive flag. Compression and filter
    /// methods are fixed at 0.
    /// </summary>
    public PngHeaderChunk(PngImageData source)
    {
        bitDepth = source.GetBitDepth();
        colorType = source.GetColorType();
        compressionMethod = 0;
        filterMethod = 0;
        height = source.GetHeight();
        width = source.GetWidth();
        interlaceMethod = source.GetProgressive();
    }

    public PngHeaderChunk()
    {
    }

    public byte GetBitDepth()
    {
        return bitDepth;
    }

    public void SetBitDepth(byte value)
    {
        bitDepth = value;
    }

    public PngColorType GetColorType()
    {
        return colorType;
    }

    public void SetColorType(PngColorType value)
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
        return height;
    }

    public void SetWidth(uint value)
    {
        height = value;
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
        return width;
    }

    public void SetHeight(uint value)
    {
        width = value;
    }

    /// <summary>
    /// Layout: bytes 0-3 hold a fixed big-endian constant, 4-7 the width field and 8-11 the height
    /// field, both big-endian, then one byte each for bit depth, color type, compression, filter
    /// and interlace. For example, a width of 640 is written as 00 00 02 80.
    /// </summary>
    protected override byte[] GetPayload()
    {
        byte[] array = new byte[17];
        BigEndianConverter.WriteBytesBigEndianUInt32(1229472850u, array, 0);
        BigEndianConverter.WriteBytesBigEndianUInt32(width, array, 4);
        BigEndianConverter.WriteBytesBigEndianUInt32(height, array, 8);
        array[12] = bitDepth;
        array[13] = (byte)colorType;
        array[14] = compressionMethod;
        array[15] = filterMethod;
        array[16] = interlaceMethod;

        return array;
    }
}
