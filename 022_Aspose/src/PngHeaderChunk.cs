/*
 * Holds the fields of a PNG header chunk and serialises them. The settings constructor fills them
 * from encoder settings, while the empty constructor leaves every field at its default for the
 * setters to fill. BuildHeaderBytes then writes the fields in a fixed layout.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Png;

internal sealed class PngHeaderChunk : ChunkBase
{
    private byte bitDepth;

    private Aspose.PSD.FileFormats.Png.PngColorType colorType;

    private byte compressionMethod;

    private byte filterMethod;

    private uint height;

    private byte interlaceMethod;

    private uint width;

    public PngHeaderChunk(PngEncoderSettings settings)
    {
        this.bitDepth = settings.BitDepth();
        this.colorType = settings.ColorType();
        // Compression and filter methods are fixed at 0 here, whatever the settings contain.
        this.compressionMethod = 0;
        this.filterMethod = 0;
        this.height = settings.TransparencyValue();
        this.width = settings.GammaValue();
        this.interlaceMethod = settings.Progressive();
    }

    public PngHeaderChunk()
    {
    }

    public byte GetBitDepth()
    {
        return this.bitDepth;
    }

    public void SetBitDepth(byte value)
    {
        this.bitDepth = value;
    }

    public Aspose.PSD.FileFormats.Png.PngColorType GetColorType()
    {
        return this.colorType;
    }

    public void SetColorType(Aspose.PSD.FileFormats.Png.PngColorType value)
    {
        this.colorType = value;
    }

    public byte GetCompressionMethod()
    {
        return this.compressionMethod;
    }

    public void SetCompressionMethod(byte value)
    {
        this.compressionMethod = value;
    }

    public byte GetFilterMethod()
    {
        return this.filterMethod;
    }

    public void SetFilterMethod(byte value)
    {
        this.filterMethod = value;
    }

    public uint GetHeight()
    {
        return this.height;
    }

    public void SetHeight(uint value)
    {
        this.height = value;
    }

    public byte GetInterlaceMethod()
    {
        return this.interlaceMethod;
    }

    public void SetInterlaceMethod(byte value)
    {
        this.interlaceMethod = value;
    }

    public uint GetWidth()
    {
        return this.width;
    }

    public void SetWidth(uint value)
    {
        this.width = value;
    }

    protected override byte[] BuildHeaderBytes()
    {
        // 17 bytes in total: a 4-byte big-endian tag constant, then width and height as 4-byte
        // big-endian values at offsets 4 and 8, then five single bytes at offsets 12 through 16.
        byte[] headerBytes = new byte[17];
        BigEndianConverter.WriteBytes(1229472850u, headerBytes, 0L);
        BigEndianConverter.WriteBytes(this.width, headerBytes, 4L);
        BigEndianConverter.WriteBytes(this.height, headerBytes, 8L);
        headerBytes[12] = this.bitDepth;
        // Written as the enum's underlying value cast to a byte.
        headerBytes[13] = (byte)this.colorType;
        headerBytes[14] = this.compressionMethod;
        headerBytes[15] = this.filterMethod;
        // Last of the five one-byte fields; the array has no room past offset 16.
        headerBytes[16] = this.interlaceMethod;

        return headerBytes;
    }
}
