using System;
/// <summary>
/// Reads samples narrower than a byte from a bit reader and, except for indexed color, stretches
/// them to the 0–255 range through the level tables. ScaleSample passes value times depth through
/// BitsToBytes only for depths of 8 bits or more, and returns the value unchanged for smaller
/// depths.
/// </summary>
internal sealed class SubByteUnpacker
{
	private static readonly byte[] OneBitLevels = new byte[] { 0, byte.MaxValue };

	private static readonly byte[] TwoBitLevels = new byte[] { 0, 85, 170, byte.MaxValue };

	private static readonly byte[] FourBitLevels = new byte[] { 0, 17, 34, 51, 68, 85, 102, 119, 136, 153, 170, 187, 204, 221, 238, byte.MaxValue };

	public SubByteUnpacker()
	{
	}

	public static bool IsSubByte(ImageHeader header)
	{
		return header.GetBitDepth() < 8;
	}

	public static int ScaleByBitDepth(ImageHeader header, int value)
	{
		return ScaleSample(header.GetBitsPerPixel(), value);
	}

	public static int ScaleSample(int bitDepth, int value)
	{
		if (bitDepth >= 8)
		{
			return BitMath.BitsToBytes(value * bitDepth);
		}
		return value;
	}

	public static void ExpandSubByteSamples(ImageHeader header, BitMath reader, byte[] samples)
	{
		byte bitDepth = header.GetBitDepth();
		if (bitDepth >= 8)
		{
			throw new InvalidOperationException(ResourceCache.Lookup(596832215));
		}
		// The remaining reader length divided by the depth gives the number of samples left; if
		// that is fewer than samples.Length, the method throws before any read.
		long available = (reader.Length - reader.Position) / bitDepth;
		if (available < samples.Length)
		{
			throw new ArgumentException(ResourceCache.Lookup(596832058), ResourceCache.Lookup(596832029));
		}
		for (int i = 0; i < samples.Length; i++)
		{
			samples[i] = (byte)reader.ReadBits(bitDepth);
		}
		if (header.GetColorType() == ColorType.IndexedColor)
		{
			return;
		}
		byte[] levels;
		switch (bitDepth)
		{
			case 1:
				levels = OneBitLevels;
				break;
			case 2:
				levels = TwoBitLevels;
				break;
			case 4:
				levels = FourBitLevels;
				break;
			// Depths 3, 5, 6 and 7 have no table and throw here.
			default:
				throw new InvalidOperationException(ResourceCache.Lookup(596832000));
		}
		// Each raw sample indexes the table for its depth, so a 2-bit sample of 2 becomes 170 and
		// a 1-bit sample of 1 becomes 255.
		for (int i = 0; i < samples.Length; i++)
		{
			samples[i] = levels[samples[i]];
		}
	}
}
