/// <summary>
/// Scanline reader that records whole bytes per sample and whether the byte order is little-endian.
/// </summary>
internal sealed class TiffTileReader : ScanlineBase
{
    private readonly int bytesPerSample;
    private readonly bool isLittleEndian;
    private int rowOffset;
    private int columnOffset;
    private int bitOffset;
    private int position;
    public TiffTileReader(int bitsPerSample, int samplesPerPixel, int rowStride, Aspose.PSD.Rectangle bounds, Aspose.PSD.FileFormats.Tiff.Enums.TiffByteOrder byteOrder) : base(bitsPerSample, samplesPerPixel, rowStride, bounds)
    {
        // Integer division: 16 bits give 2, 12 give 1, and fewer than 8 give 0.
        this.bytesPerSample = bitsPerSample / 8;
        this.isLittleEndian = byteOrder == Aspose.PSD.FileFormats.Tiff.Enums.TiffByteOrder.LittleEndian;
    }
}
