/*
 * Scanline reader for a TIFF strip that records bytes per sample and whether the byte order is
 * little-endian.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.Enums;

internal sealed class TiffByteOrderedStrip : ScanlineBase
{
	private readonly bool isLittleEndian;
	private readonly int bytesPerSample;

	public TiffByteOrderedStrip(int bitsPerSample, int samplesPerPixel, int rowStride, Rectangle bounds, TiffByteOrder byteOrder) : base(bitsPerSample, samplesPerPixel, rowStride, bounds)
	{
		// Integer division: 12 bits gives 1 byte, and depths below 8 bits give 0.
		bytesPerSample = bitsPerSample / 8;
		isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
	}
}
