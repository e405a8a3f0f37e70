/*
 * Converts packed pixel colours between 32-bit integers, separate R, G and B byte planes and
 * CIELAB, holds a header record whose fields are formatted into text, and decodes
 * premultiplied-alpha pixels back into straight ARGB integers. SplitChannels and MergeChannels are
 * inverses over the same pixel count, so Lab edits can be made per pixel in between. The alpha
 * decoder shares one ChunkReader across its overrides: BeginRun resets it, WriteBytes feeds it and
 * WriteRow consumes samples from it.
 */
using System.Collections.Generic;
sealed class StreamHandlerBase : ItemBase
{
	internal StreamHandlerBase(FileHeader3 header) : base(header)
	{
	}
}
static class ColorConverter2
{
	/// <summary>
	/// Pixel count is region.c() times region.t(), and al must hold at least that many entries.
	/// Each byte cast keeps only the low 8 bits, so 0xFF336699 gives r 0x33, g 0x66 and b 0x99, and
	/// alpha is dropped.
	/// </summary>
	public static void SplitChannels(IList<int> al, BlockRegion region, out byte[] r, out byte[] g, out byte[] b)
	{
		int num = region.c() * region.t();
		r = new byte[num];
		g = new byte[num];
		b = new byte[num];
		for (int i = 0; i < num; i++)
		{
			int num2 = al[i];
			r[i] = (byte)(num2 >> 16);
			g[i] = (byte)(num2 >> 8);
			b[i] = (byte)num2;
		}
	}
	/// <summary>
	/// Undoes the sRGB gamma curve, converts to XYZ, scales by the D65 white point, then applies
	/// the CIELAB cube-root curve with its linear segment below 0.008856. White (255,255,255) gives
	/// XYZ of about (1,1,1) after scaling, so L is about 100 and a and b are about 0.
	/// </summary>
	public static void RgbToLab(byte rByte, byte gByte, byte bByte, out float L, out float a, out float b)
	{
		float num = (float)(int)rByte / 255f;
		float num2 = (float)(int)gByte / 255f;
		float num3 = (float)(int)bByte / 255f;
		num = ((!(num > 0.04045f)) ? (num / 12.92f) : ((float)System.Math.Pow((double)((num + 0.055f) / 1.055f), 2.4000000953674316)));
		num2 = ((!(num2 > 0.04045f)) ? (num2 / 12.92f) : ((float)System.Math.Pow((double)((num2 + 0.055f) / 1.055f), 2.4000000953674316)));
		num3 = ((!(num3 > 0.04045f)) ? (num3 / 12.92f) : ((float)System.Math.Pow((double)((num3 + 0.055f) / 1.055f), 2.4000000953674316)));
		float num4 = num * 0.4124f + num2 * 0.3576f + num3 * 0.1805f;
		float num5 = num * 0.2126f + num2 * 0.7152f + num3 * 0.0722f;
		float num6 = num * 0.0193f + num2 * 0.1192f + num3 * 0.9505f;
		num4 /= 0.95047f;
		num5 /= 1f;
		num6 /= 1.08883f;
		float num7 = ((!(num4 > 0.008856f)) ? (7.787f * num4 + 0.13793103f) : ((float)System.Math.Pow((double)num4, 0.3333333432674408)));
		float num8 = ((!(num5 > 0.008856f)) ? (7.787f * num5 + 0.13793103f) : ((float)System.Math.Pow((double)num5, 0.3333333432674408)));
		float num9 = ((!(num6 > 0.008856f)) ? (7.787f * num6 + 0.13793103f) : ((float)System.Math.Pow((double)num6, 0.3333333432674408)));
		L = 116f * num8 - 16f;
		a = 500f * (num7 - num8);
		b = 200f * (num8 - num9);
	}
	/// <summary>
	/// Runs the steps of RgbToLab backwards: Lab to XYZ, XYZ to linear RGB, then the sRGB curve
	/// with exponent 1/2.4 above 0.0031308. Results can leave 0..1 for out-of-gamut colours, so
	/// each channel goes through MathClamp.d before the byte cast.
	/// </summary>
	public static void LabToRgb(float L, float a, float b, out byte rByte, out byte gByte, out byte bByte)
	{
		float num = (L + 16f) / 116f;
		float num2 = num + a / 500f;
		float num3 = num - b / 200f;
		float num4 = num2 * num2 * num2;
		float num5 = num * num * num;
		float num6 = num3 * num3 * num3;
		float num7 = ((!(num4 > 0.008856f)) ? ((num2 - 0.13793103f) / 7.787f) : num4);
		float num8 = ((!(num5 > 0.008856f)) ? ((num - 0.13793103f) / 7.787f) : num5);
		float num9 = ((!(num6 > 0.008856f)) ? ((num3 - 0.13793103f) / 7.787f) : num6);
		float num10 = num7 * 0.95047f;
		float num11 = num8;
		float num12 = num9 * 1.08883f;
		float num13 = num10 * 3.2406f + num11 * -1.5372f + num12 * -0.4986f;
		float num14 = num10 * -0.9689f + num11 * 1.8758f + num12 * 0.0415f;
		float num15 = num10 * 0.0557f + num11 * -0.204f + num12 * 1.057f;
		num13 = ((!(num13 > 0.0031308f)) ? (12.92f * num13) : (1.055f * (float)System.Math.Pow((double)num13, 0.4166666567325592) - 0.055f));
		num14 = ((!(num14 > 0.0031308f)) ? (12.92f * num14) : (1.055f * (float)System.Math.Pow((double)num14, 0.4166666567325592) - 0.055f));
		num15 = ((!(num15 > 0.0031308f)) ? (12.92f * num15) : (1.055f * (float)System.Math.Pow((double)num15, 0.4166666567325592) - 0.055f));
		rByte = (byte)MathClamp.d(num13 * 255f, 0f, 255f);
		gByte = (byte)MathClamp.d(num14 * 255f, 0f, 255f);
		bByte = (byte)MathClamp.d(num15 * 255f, 0f, 255f);
	}
	public static void MergeChannels(byte[] r, byte[] g, byte[] b, IList<int> al, BlockRegion region)
	{
		int num = region.c() * region.t();
		for (int i = 0; i < num; i++)
		{
			// Alpha is always forced to 0xFF, so any transparency present before SplitChannels is
			// not restored.
			al[i] = unchecked((int)4278190080u) | (r[i] << 16) | (g[i] << 8) | b[i];
		}
	}
}
sealed class ProfileHeader
{
	public uint Size;
	public uint CmmType;
	public uint Version;
	public ProfileClass DeviceClass;
	public ColorSpaceSignature ColorSpace;
	public ColorSpaceSignature PcsSpace;
	public PlatformKind3 Platform;
	public uint Flags;
	public PlatformSignature Manufacturer;
	public ModelSignature Model;
	public uint Attributes;
	public uint RenderingIntent;
	public ExtraSampleFlags Illuminant;
	public RenderingIntent Creator;
	public DateTimeRecord CreationDate;
	public uint Signature;
	public byte[] ProfileId;
	public byte[] Tag;
	public ProfileHeader()
	{
	}
	/// <summary>
	/// Requires ProfileId and Tag to be non-null and Tag to have at least one element, since only
	/// Tag[0] is printed.
	/// </summary>
	public override string ToString()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		stringBuilder.AppendFormat(StringTable.d(2013460340), this.Size);
		stringBuilder.AppendFormat(StringTable.d(2013460325), this.CmmType);
		// BitConverter returns bytes in machine order, so printing index 3 first shows the most
		// significant byte first on little-endian machines.
		byte[] bytes = System.BitConverter.GetBytes(this.Version);
		stringBuilder.AppendFormat(StringTable.d(2013460307), bytes[3], bytes[2], bytes[1], bytes[0]);
		stringBuilder.AppendFormat(StringTable.d(2013460283), ProfileClassNames.d(this.DeviceClass));
		stringBuilder.AppendFormat(StringTable.d(2013460243), this.ColorSpace);
		stringBuilder.AppendFormat(StringTable.d(2013460234), this.PcsSpace);
		stringBuilder.AppendFormat(StringTable.d(2013460474), this.Platform);
		bytes = System.BitConverter.GetBytes(this.Flags);
		// Bytes are shown as characters in the same reversed order as the version bytes.
		stringBuilder.AppendFormat(StringTable.d(2013460459), (char)bytes[3], (char)bytes[2], (char)bytes[1], (char)bytes[0]);
		stringBuilder.AppendFormat(StringTable.d(2013460430), this.Manufacturer);
		stringBuilder.AppendFormat(StringTable.d(2013460411), this.Model);
		stringBuilder.AppendFormat(StringTable.d(2013460393), this.Attributes);
		stringBuilder.AppendFormat(StringTable.d(2013460366), this.RenderingIntent);
		stringBuilder.AppendFormat(StringTable.d(2013460092), this.Illuminant);
		stringBuilder.AppendFormat(StringTable.d(2013460055), this.Creator);
		stringBuilder.AppendFormat(StringTable.d(2013460043), this.CreationDate);
		stringBuilder.AppendFormat(StringTable.d(2013460002), this.Signature);
		System.Text.StringBuilder stringBuilder2 = new System.Text.StringBuilder();
		byte[] k = this.ProfileId;
		foreach (byte b in k)
		{
			stringBuilder2.AppendFormat(StringTable.d(2013459998), b);
		}
		stringBuilder.AppendFormat(StringTable.d(2013459970), stringBuilder2);
		stringBuilder.AppendFormat(StringTable.d(2013460220), this.Tag[0]);
		return stringBuilder.ToString();
	}
}
sealed class AlphaUnpremultiplyDecoder : PixelDecoderBase
{
	private readonly double maxSampleValue;
	private readonly ChunkReader reader;
	public AlphaUnpremultiplyDecoder(int width, int height, int bitsPerPixel, BlockRegion region, ChunkReader chunkReader)
		: base(width, height, bitsPerPixel, region)
	{
		reader = chunkReader;
		// For a value of 8 in element 3 of otiFd(), this gives (1 << 8) - 1 = 255.
		maxSampleValue = (1 << chunkReader.otiFd()[3]) - 1;
	}
	/// <summary>
	/// Each iteration pulls one sample array from reader and advances offset; elements 0 to 2 are
	/// colour and element 3 is alpha.
	/// </summary>
	protected override void WriteRow(object pixels, ref int pixelIndex, byte[] data, int offset, int length, int count)
	{
		int[] array = (int[])pixels;
		for (int i = 0; i < count; i++)
		{
			byte[] array2 = reader.Read(data, ref offset);
			byte b = array2[3];
			// A zero alpha yields an all-zero pixel and skips the division by alpha.
			if (b == 0)
			{
				array[pixelIndex++] = 0;
				continue;
			}
			// Scales colour back up by 255/alpha and rounds. For alpha 128 and red 64, 64 × 1.992
			// + 0.5 gives 128.
			float num = 255f / (float)(int)b;
			int num2 = (int)((float)(int)array2[0] * num + 0.5f);
			int num3 = (int)((float)(int)array2[1] * num + 0.5f);
			int num4 = (int)((float)(int)array2[2] * num + 0.5f);
			// Colour larger than alpha in the input would scale past 255, so each channel is
			// capped.
			if (num2 > 255)
			{
				num2 = 255;
			}
			if (num3 > 255)
			{
				num3 = 255;
			}
			if (num4 > 255)
			{
				num4 = 255;
			}
			if (b > byte.MaxValue)
			{
				b = byte.MaxValue;
			}
			array[pixelIndex++] = (b << 24) | (num2 << 16) | (num3 << 8) | num4;
		}
	}
	protected override void BeginRun()
	{
		// Clears reader state so a new run does not consume bytes left from the previous one.
		reader.Reset();
	}
	protected override void WriteBytes(byte[] data, int offset, int count, int row)
	{
		// Hands raw bytes and the row index to reader; WriteRow later reads samples out of what
		// was fed here.
		reader.Feed(data, offset, count, row);
	}
}
class DefaultOptions4
{
}
