/*
 * Compares two pixel formats by value. The same reference (including both null) is equal and a
 * single null is unequal; otherwise the format, the channel count and the per-channel bits must
 * all match.
 */
using SelneNo;

[Api]
internal static class PixelFormatComparer
{
	[Api]
	public static bool ArePixelFormatsEqual(PixelDataFormat first, PixelDataFormat second)
	{
		if (first == second)
		{
			return true;
		}
		if (first == null || second == null)
		{
			return false;
		}
		return (first.PixelFormat != second.PixelFormat ? false : first.ChannelsCount == second.ChannelsCount) && ArrayUtils2.ArrayEquals<int>(first.ChannelBits, second.ChannelBits);
	}
}
