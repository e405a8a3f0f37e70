/// <summary>
/// Scanline reader that derives whole bytes per sample from the bit depth and records whether the
/// byte order is little-endian. For example, 16 bits give 2, while 1 to 7 bits give 0.
/// </summary>
internal sealed class TiffRowReader : ScanlineBase
{
    readonly int bytesPerSample;
    readonly bool isLittleEndian;
    int currentRow;
    int currentColumn;
    int bitBuffer;
    int bitCount;
    public TiffRowReader(int bitsPerSample, int samplesPerPixel, int rowStride, Aspose.PSD.Rectangle bounds, Aspose.PSD.FileFormats.Tiff.Enums.TiffByteOrder byteOrder) : base(bitsPerSample, samplesPerPixel, rowStride, bounds)
    {
        bytesPerSample = bitsPerSample / 8;
        isLittleEndian = byteOrder == Aspose.PSD.FileFormats.Tiff.Enums.TiffByteOrder.LittleEndian;
    }
}
