/*
 * A row packer that records whether the TIFF byte order is little endian and keeps a 16-bit
 * current value.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.Enums;

using RawDataSettings = Aspose.PSD.RawDataSettings;

internal sealed class TiffByteOrderContext : BitmapRowPacker
{
	#region Fields

	private readonly bool isLittleEndian;

	private ushort currentValue;

	public TiffByteOrderContext(int width, int height, int bitsPerPixels, Rectangle rectangle, TiffByteOrder byteOrder) : base(width, height, bitsPerPixels, rectangle)
	{
		// Any TiffByteOrder value other than LittleEndian leaves the flag false.
		isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
	}
	#endregion
}
