using System.IO;
using SelneNo;
using SelneNo.ImageOptions;

#pragma warning disable 1591
/// <summary>
/// Writes pixels as 16-bit grayscale samples
/// </summary>
internal sealed class GrayscalePixelWriter : DicomImageWriterBase
{
    //-----constructors------
    public GrayscalePixelWriter(Stream stream, RasterImage image, DicomOptions options)
        : base(stream, image, options)
    { }

    /// <summary>
    /// Number of bytes per sample in the uncompressed bitmap.
    /// </summary>
    protected override int GetBytesPerPixel()
    {
        return 2;
    }

    protected override void WritePixel(int pixelOffset, byte red, byte green, byte blue, byte[] data)
    {
        int ushortOffset = pixelOffset * GetBytesPerPixel();
        // Luma weights give a 0..255 gray level; multiplying by 257 stretches it to 0..65535 (255
        // becomes 65535) and adding 0.5 rounds before truncation.
        ushort value = (ushort)((0.299 * red + 0.587 * green + 0.114 * blue) * 257 + 0.5);
        // The low byte is written first, so samples are stored little-endian.
        data[ushortOffset] = (byte)value;
        data[ushortOffset + 1] = (byte)(value >> 8);
    }
}
#pragma warning restore 1591
