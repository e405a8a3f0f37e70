/*
 * Sizes PNG scanlines and unpacks sub-byte samples, reading one value of the header's bit depth
 * from a bit reader into each scanline byte.
 */
using System;
using SelneNo.FileFormats.Png;

internal sealed class PngSampleUnpacker
{
	/// <summary>
	/// Indexed by sample value; each table lists every value its depth can hold, in order, so a
	/// lookup returns the sample unchanged.
	/// </summary>
	private static readonly byte[] OneBitLevels = new byte[2] { 0, 1 };

	private static readonly byte[] TwoBitLevels = new byte[4] { 0, 1, 2, 3 };

	private static readonly byte[] FourBitLevels = new byte[16]
	{
		0, 1, 2, 3, 4, 5, 6, 7, 8, 9,
		10, 11, 12, 13, 14, 15
	};

	public static bool IsSubByteDepth(PngImageState ihdrChunk)
	{
		return ihdrChunk.BitDepth < 8;
	}

	public static int GetRowByteCount(PngImageState ihdrChunk, int width)
	{
		return GetRowByteCountForDepth(ihdrChunk.BitsPerPixel, width);
	}

	/// <summary>
	/// Below 8 bits per pixel the bit total is converted to bytes. Otherwise the result is width
	/// times the whole bytes per pixel.
	/// </summary>
	public static int GetRowByteCountForDepth(int bitsPerPixel, int width)
	{
		if (bitsPerPixel < 8)
		{
			return BitUtils.GetByteCount(width * bitsPerPixel);
		}
		// 16-bit RGB (48 bits) at width 10 gives 10 * 6 = 60 bytes.
		return width * (bitsPerPixel / 8);
	}

	public static void UnpackSamples(PngImageState ihdrChunk, BitUtils stream, byte[] scanline)
	{
		byte bitDepth = ihdrChunk.BitDepth;
		if (bitDepth >= 8)
		{
			throw new InvalidOperationException(StringDecoder.DecodeString(312970129));
		}
		// The remaining stream length divided by the bit depth must cover one sample per scanline
		// entry, or ArgumentException is thrown before anything is read.
		long num = (stream.Length - stream.Position) / bitDepth;
		if (bitDepth < 8 && num < scanline.Length)
		{
			throw new ArgumentException(StringDecoder.DecodeString(312970052), StringDecoder.DecodeString(312970087));
		}
		int num2;
		if (bitDepth < 8)
		{
			for (int i = 0; i < scanline.Length; i++)
			{
				scanline[i] = (byte)stream.ReadBits(bitDepth);
			}
			// Indexed-color samples stay as palette indexes, while other colour types pass through
			// their depth's table. Any depth here other than 1, 2 or 4 throws.
			if (ihdrChunk.ColorType != PngColorType.IndexedColor)
			{
				byte[] array;
				switch (bitDepth)
				{
				case 1:
					array = OneBitLevels;
					break;
				case 2:
					array = TwoBitLevels;
					break;
				case 4:
					array = FourBitLevels;
					break;
				default:
					throw new InvalidOperationException(StringDecoder.DecodeString(312970106));
				}
				for (num2 = 0; num2 < scanline.Length; num2++)
				{
					scanline[num2] = array[scanline[num2]];
				}
			}
		}
	}
}
