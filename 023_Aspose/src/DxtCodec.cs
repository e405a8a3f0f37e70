/*
 * Routes block-compressed pixel data to Dxt1Codec, which is the only format handled. Null arrays
 * throw ArgumentNullException before the format is checked. Any other format throws
 * NotSupportedException.
 */
using System;
using System.Linq;

internal static class DxtCodec
{
	public static bool IsDxt1(CompressionFormat format)
	{
		return format == CompressionFormat.Dxt1;
	}

	/// <summary>
	/// Each 4x4 block takes 8 bytes; if BlocksFor returns 3 and 2, the result is 3 * 2 * 8 = 48
	/// bytes.
	/// </summary>
	public static int GetDataSize(int width, int height)
	{
		int num = Grid4.BlocksFor(width);
		int num2 = Grid4.BlocksFor(height);
		return num * num2 * 8;
	}

	public static void Decode(CompressionFormat format, int[] pixels, byte[] data, IntRect rect)
	{
		// The null checks run before dispatch, so a null array throws ArgumentNullException even
		// when the format is unsupported.
		if (pixels == null)
		{
			throw new ArgumentNullException(ResourceCache.Lookup(596820068));
		}
		if (data == null)
		{
			throw new ArgumentNullException(ResourceCache.Lookup(596820075));
		}
		if (format == CompressionFormat.Dxt1)
		{
			Dxt1Codec.d(pixels, data, rect);
			return;
		}
		throw new NotSupportedException(string.Format(ResourceCache.Lookup(596820062), format));
	}

	public static void Encode(CompressionFormat format, int[] pixels, byte[] data, IntRect rect)
	{
		if (pixels == null)
		{
			throw new ArgumentNullException(ResourceCache.Lookup(596820921));
		}
		if (data == null)
		{
			throw new ArgumentNullException(ResourceCache.Lookup(596820908));
		}
		if (format == CompressionFormat.Dxt1)
		{
			Dxt1Codec.v(pixels, data, rect);
			return;
		}
		throw new NotSupportedException(string.Format(ResourceCache.Lookup(596820062), format));
	}
}
