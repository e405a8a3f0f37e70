/*
 * Estimates whether an image area fits in memory and converts between bytes and megabytes, at 1024
 * × 1024 bytes per megabyte.
 */
using System;
[ApiAttribute]
internal static class MemoryHelper
{
	private static readonly double reserve = 4d;
	[ApiAttribute]
	public static bool ExceedsMemoryLimit(BufferPool2 pool, SelneNo.Rectangle rectangle, int bytesPerPixel)
	{
		if (bytesPerPixel <= 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312913476));
		}
		long required = SelneNo.Extensions.RectangleExtensions.GetArea(rectangle) * bytesPerPixel;
		// For example, 2000×1000 pixels at 4 bytes is about 7.63 MB. With a hint of 2 the reserve
		// is min(4, 1.6) = 1.6, so about 6.03 MB is missing.
		double missing = Math.Max(0d, BytesToMegabytes(required) - Math.Min(reserve, pool.GetBufferSizeHint() * 0.8));
		// Returns true when the raw size passes the fixed byte cap, or when the pool is limited
		// and its hint is below the missing megabytes.
		return required > 1717986917.6 || pool.HasBufferLimit() && pool.GetBufferSizeHint() < missing;
	}
	[ApiAttribute]
	public static int MegabytesToBytes(int megabytes)
	{
		// The product is computed in double so overflow is caught: 2048 MB is 2^31 and throws,
		// while 2047 MB fits.
		double bytes = megabytes * 1024d * 1024d;
		if (bytes > int.MaxValue)
		{
			throw new OverflowException();
		}
		return (int)bytes;
	}
	[ApiAttribute]
	public static double BytesToMegabytes(int bytes)
	{
		return BytesToMegabytes((long)bytes);
	}
	[ApiAttribute]
	public static double BytesToMegabytes(long bytes)
	{
		double kilo = 1024d;
		return bytes / kilo / kilo;
	}
}
