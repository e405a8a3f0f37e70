/*
 * Two formats are equal when first == second holds. Otherwise, a null on either side gives false,
 * and the pixel format, channel count and ChannelBits arrays must all match.
 */
using SelneNo;

[SingleUse]
internal static class PixelFormatComparer
{
	[SingleUse]
	public static bool ArePixelFormatsEqual(PixelDataFormat first, PixelDataFormat second)
	{
		if (first == second)
		{
			return true;
		}
		if ((object)first == null || (object)second == null)
		{
			return false;
		}
		if (first.PixelFormat != second.PixelFormat)
		{
			return false;
		}
		if (first.ChannelsCount != second.ChannelsCount)
		{
			return false;
		}
		if (!ArrayHelper2.ArrayEquals<int>(first.ChannelBits, second.ChannelBits))
		{
			return false;
		}
		return true;
	}
}
