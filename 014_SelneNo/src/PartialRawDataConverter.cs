/*
 * Reports 8 channels and passes row processing and conversion to a new Int32PartialRawDataLoader
 * over the same raw loader on every call.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo;
internal sealed class PartialRawDataConverter : PartialPixelLoader4
{
	public PartialRawDataConverter(IPartialRawDataLoader raster)
		: base(raster)
	{
	}

	public override int GetChannelCount()
	{
		return 8;
	}

	public override void Process(Rectangle rectangle, int[] data, Point origin, Point destination)
	{
		new Int32PartialRawDataLoader(rawLoader).Process(rectangle, data, origin, destination);
	}

	public override void ConvertRow(int[] data, int index, byte[] bytes, int bytesIndex, int numBits)
	{
		new Int32PartialRawDataLoader(rawLoader).ConvertRow(data, index, bytes, bytesIndex, numBits);
	}

	protected override byte[] PackRow(long[] data)
	{
		int num = data.Length;
		// Asks the pool for 8 bytes per value, so 3 values request a 24-byte buffer.
		byte[] array = bufferPool.aego(num * 4 * 2);
		ConvertRow(data, 0, array, 0, num);
		return array;
	}
}
