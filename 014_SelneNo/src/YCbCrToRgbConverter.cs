/*
 * Converts three-byte pixels through a shared 16.16 fixed-point table with JPEG luma and chroma
 * weights: output 0 is 0.299, 0.587 and 0.114 times inputs 0 to 2, and outputs 1 and 2 are the two
 * chroma differences centred on 128. Both ConvertRow overloads clamp each result to a byte.
 */
using System.Runtime.CompilerServices;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

internal sealed class YCbCrToRgbConverter : PartialPixelLoader5
{
	protected static readonly int[] conversionTable = BuildConversionTable();

	public YCbCrToRgbConverter(IPartialRawDataLoader dataLoader)
	{
		wrappedLoader = dataLoader;
		cdro = PixelDataFormat.YCbCr;
	}

	protected override byte GetBytesPerPixel()
	{
		return 3;
	}

	private static int[] BuildConversionTable()
	{
		int num = 0;
		double num2 = 0.16873589164785552;
		double num3 = 0.3312641083521444;
		double num4 = 0.5;
		double num5 = 0.5;
		double num6 = 0.41868758915834514;
		double num7 = 0.08131241084165478;
		// Nine 256-entry blocks: 0, 256 and 512 feed output 0; 1536, 1792 and 2048 feed output 1;
		// 768, 1024 and 1280 feed output 2. The 8388608 term, 128 << 16, sits in one block per
		// chroma output.
		int[] array = new int[2304];
		for (num = 0; num < 256; num++)
		{
			array[num] = ToFixedPoint(0.299) * num;
			array[num + 256] = ToFixedPoint(0.587) * num;
			array[num + 512] = ToFixedPoint(0.114) * num;
			array[num + 1536] = -ToFixedPoint(num2) * num;
			array[num + 1792] = -ToFixedPoint(num3) * num;
			array[num + 2048] = ToFixedPoint(num4) * num + 8388608;
			array[num + 768] = ToFixedPoint(num5) * num;
			array[num + 1024] = -ToFixedPoint(num6) * num;
			array[num + 1280] = -ToFixedPoint(num7) * num + 8388608;
		}
		return array;
	}

	private static int ToFixedPoint(double value)
	{
		// Rounds to the nearest 1/65536: 0.299 becomes 19595, and the three luma weights sum to
		// exactly 65536, so inputs 255, 255, 255 give 255.
		return (int)(value * 65536.0 + 0.5);
	}

	protected override void ConvertRow(byte[] source, byte[] destination)
	{
		if (source.Length != destination.Length)
		{
			throw new JpegException(StringDecoder.DecodeString(312990812));
		}
		// Steps three bytes at a time, so each output lands at the same position as its input.
		for (int i = 0; i < source.Length; i += 3)
		{
			int num = source[i];
			int num2 = source[i + 1];
			int num3 = source[i + 2];
			int num4 = conversionTable[num] + conversionTable[num2 + 256] + conversionTable[num3 + 512] >> 16;
			int num5 = conversionTable[num + 1536] + conversionTable[num2 + 1792] + conversionTable[num3 + 2048] >> 16;
			int num6 = conversionTable[num + 768] + conversionTable[num2 + 1024] + conversionTable[num3 + 1280] >> 16;
			destination[i] = ClampToByte(num4);
			destination[i + 1] = ClampToByte(num5);
			destination[i + 2] = ClampToByte(num6);
		}
	}

	protected override void ConvertRow(int[] source, int offset, int count, byte[] destination, int destinationOffset = 0)
	{
		int num = destinationOffset;
		int[] table = conversionTable;
		int num2 = offset + count;
		for (int i = offset; i < num2; i++)
		{
			int num3 = source[i];
			// Each int supplies bits 16 to 23, 8 to 15 and 0 to 7 as the three inputs; the top
			// byte is ignored, and three bytes are written per int starting at destinationOffset.
			int num4 = (byte)(num3 >> 16);
			int num5 = (byte)(num3 >> 8);
			int num6 = (byte)num3;
			int num7 = table[num4] + table[num5 + 256] + table[num6 + 512] >> 16;
			int num8 = table[num4 + 1536] + table[num5 + 1792] + table[num6 + 2048] >> 16;
			int num9 = table[num4 + 768] + table[num5 + 1024] + table[num6 + 1280] >> 16;
			destination[num++] = ClampToByte(num7);
			destination[num++] = ClampToByte(num8);
			destination[num++] = ClampToByte(num9);
		}
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private static byte ClampToByte(int val)
	{
		if (val < 0)
		{
			return 0;
		}
		if (val > 255)
		{
			return byte.MaxValue;
		}
		return (byte)val;
	}
}
