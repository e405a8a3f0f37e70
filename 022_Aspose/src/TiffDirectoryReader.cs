/*
 * Builds a reader from a byte array or a ByteReader3 and records the stream position at which
 * reading starts. The fields keep the defaults below until ReadDirectory runs.
 */
using System.IO;

internal sealed partial class TiffDirectoryReader
{
    private readonly long startPosition;
    private uint imageWidth;
    private uint imageHeight;
    private double horizontalResolution;
    private double verticalResolution;
    private TiffPhotometricValue photometric = TiffPhotometricValue.Unknown;
    private TiffResolutionUnit resolutionUnit = TiffResolutionUnit.Inch;
    private TiffCompressionType compression = TiffCompressionType.None;
    private TiffOrientation orientation = TiffOrientation.TopLeft;
    private TiffPlanarLayout planarLayout = TiffPlanarLayout.Contiguous;
    private ushort samplesPerPixel = 1;
    private ushort rowAlignment = 4;
    private ushort[] bitsPerSample = new ushort[1];

    public TiffDirectoryReader(byte[] data)
        : this(new ByteReader3(new MemoryStream(data)))
    {
    }

    public TiffDirectoryReader(ByteReader3 reader)
    {
        // With the byte-array constructor this is 0, because a new MemoryStream starts at position
        // 0.
        startPosition = reader.GetStream().Position;
        this.ReadDirectory(reader);
    }
}
