/// <summary>
/// A plain field holder for bitmap header values. Size defaults to 40, and every other field is
/// zero until assigned.
/// </summary>
internal sealed class BitmapInfoHeader
{
	internal int Width;
	internal int Height;
	internal ushort Planes;
	internal ushort BitCount;
	internal uint Compression;
	internal uint ImageSize;
	internal int XPelsPerMeter;
	internal int YPelsPerMeter;
	internal uint ClrUsed;
	internal uint ClrImportant;
	internal int Size = 40;

	internal BitmapInfoHeader()
	{
	}
}
