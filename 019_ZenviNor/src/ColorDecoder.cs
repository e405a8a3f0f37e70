/*
 * Converts colour blocks between bytes and Color values in five colour modes. Decode reads a
 * big-endian 16-bit mode word at offset 0, sends the bytes to a per-mode reader whose channels
 * start at offset 2, and wraps the mode and colour in a ColorBlock. EncodeColor fills a new 8-byte
 * array through the matching writer, which starts at offset 0 and writes no mode word. RGB, HSB
 * and CMYK channels are 16-bit words scaled against 65535, while Lab and grayscale use their own
 * scales.
 */
using System;
using ZenviNor;

[StringValue]
internal sealed class ColorDecoder : IBlobDecoder
{
	public ColorDecoder()
	{
	}

	public int GetVersion()
	{
		return 1010;
	}

	public BinaryRecord Decode(byte[ ] v)
	{
		// Any mode value outside the five handled cases reaches the default branch and throws
		// ArgumentOutOfRangeException.
		ColorMode7 tie = (ColorMode7)BigEndianConverter.ReadUInt16BigEndian(v, 0);
		Color c;
		switch (tie)
		{
		default:
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923774814), ResourceStrings2.GetString(-923774799) + tie.ToString());
		case ColorMode7.RGB:
			c = DecodeRgb(v);
			break;
		case ColorMode7.HSB:
			c = DecodeHsb(v);
			break;
		case ColorMode7.CMYK:
			c = DecodeCmyk(v);
			break;
		case ColorMode7.Lab:
			c = DecodeLab(v);
			break;
		case ColorMode7.GrayScale:
			c = DecodeGrayScale(v);
			break;
		}
		ColorBlock aA = new ColorBlock();
		aA.SetColorMode(tie);
		aA.SetFillColor(c);
		return aA;
	}

	internal static byte[ ] EncodeColor(ColorMode7 v, Color c)
	{
		// Eight bytes hold the widest layout, which is CMYK's four words; shorter layouts leave
		// the trailing bytes zero.
		byte[ ] array = new byte[8];
		switch (v)
		{
		default:
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923774861), ResourceStrings2.GetString(-923774799) + v.ToString());
		case ColorMode7.RGB:
			EncodeRgb(array, c);
			break;
		case ColorMode7.HSB:
			EncodeHsb(array, c);
			break;
		case ColorMode7.CMYK:
			EncodeCmyk(array, c);
			break;
		case ColorMode7.Lab:
			EncodeLab(array, c);
			break;
		case ColorMode7.GrayScale:
			EncodeGrayScale(array, c);
			break;
		}
		return array;
	}

	private static Color DecodeRgb(byte[ ] v)
	{
		double green;
		double blue;
		// Each channel scales to 0..255 and is truncated: a stored 32768 gives 127.5 after
		// two-decimal rounding, so 127.
		double red = ReadScaled(v, 2, 255.0);
		double green2 = ReadScaled(v, 4, 255.0);
		blue = ReadScaled(v, 6, 255.0);
		green = green2;
		return Color.FromArgb((int)red, (int)green, (int)blue);
	}

	private static Color DecodeHsb(byte[ ] v)
	{
		double sat;
		double d;
		// Hue comes back in 0..360 and saturation and brightness in 0..100, and these are the
		// values HsvToRgb receives.
		double hue = ReadScaled(v, 2, 360.0);
		sat = ReadScaled(v, 4, 100.0);
		d = ReadScaled(v, 6, 100.0);
		double bri = sat;
		double k = d;
		ColorConverter2.HsvToRgb(hue, bri, k, out var num, out var num2, out var num3);
		return Color.FromArgb(num, num2, num3);
	}

	private static Color DecodeCmyk(byte[ ] v)
	{
		double k;
		double m;
		double p;
		// Each channel is inverted against 100 before CmykToRgb: a stored 65535 becomes 0 and a
		// stored 0 becomes 100.
		double n = 100.0 - ReadScaled(v, 2, 100.0);
		double n2 = 100.0 - ReadScaled(v, 4, 100.0);
		double n3 = 100.0 - ReadScaled(v, 6, 100.0);
		double n4 = 100.0 - ReadScaled(v, 8, 100.0);
		k = n2;
		m = n3;
		p = n4;
		ColorConverter2.CmykToRgb(n, k, m, p, out var r, out var g, out var b);
		return Color.FromArgb(r, g, b);
	}

	private static Color DecodeLab(byte[ ] v)
	{
		// Lab words are signed hundredths, not 65535-scaled: a stored -2550 gives -25.5. Both
		// conversion steps use D65.
		double num = BigEndianConverter.ReadInt16BigEndian(v, 2) / 100.0;
		double a = BigEndianConverter.ReadInt16BigEndian(v, 4) / 100.0;
		double b = BigEndianConverter.ReadInt16BigEndian(v, 6) / 100.0;
		ColorConverter2.LabToPelvilia(num, a, b, out var n, out var n2, out var n3, WhitePointIlluminant.D65);
		ColorConverter2.PelviliaToRgb(n, n2, n3, out var r, out var g, out var b2, WhitePointIlluminant.D65);
		return Color.FromArgb(r, g, b2);
	}

	private static Color DecodeGrayScale(byte[ ] v)
	{
		// ReadScaled with 65535 returns the raw word, so grey is read as ten-thousandths: 5000
		// gives 0.5, then 127 per channel.
		double num = ReadScaled(v, 2, 65535.0) / 10000.0;
		num = num * 255.0;
		return Color.FromArgb((int)num, (int)num, (int)num);
	}

	private static void EncodeRgb(byte[ ] v, Color c)
	{
		// Each byte is widened by 257, which is 65535/255: 255 becomes 65535 and 128 becomes
		// 32896.
		double num = (double)(int)c.R / 255.0 * 65535.0;
		double num2 = (double)(int)c.G / 255.0 * 65535.0;
		double num3 = (double)(int)c.B / 255.0 * 65535.0;
		// The unchecked ushort-to-short cast keeps the bit pattern, so a word above 32767 is still
		// written as the same two bytes.
		short val = unchecked((short)(ushort)num);
		BigEndianConverter.WriteInt16BigEndian(val, v, 0);
		BigEndianConverter.WriteInt16BigEndian(unchecked((short)(ushort)num2), v, 2);
		BigEndianConverter.WriteInt16BigEndian(unchecked((short)(ushort)num3), v, 4);
	}

	private static void EncodeHsb(byte[ ] v, Color c)
	{
		double num;
		double num2;
		double num3;
		ColorConverter2.IntToHsv(c.ToArgb(), out num, out num2, out num3);
		// Rounding to whole degrees and percent happens before scaling: hue 180 scales to 32767.5
		// and is truncated to 32767.
		num = Math.Round(num);
		num2 = Math.Round(num2);
		num3 = Math.Round(num3);
		num = num / 360.0 * 65535.0;
		num2 = num2 / 100.0 * 65535.0;
		num3 = num3 / 100.0 * 65535.0;
		BigEndianConverter.WriteInt16BigEndian(unchecked((short)(ushort)num), v, 0);
		BigEndianConverter.WriteInt16BigEndian(unchecked((short)(ushort)num2), v, 2);
		BigEndianConverter.WriteInt16BigEndian(unchecked((short)(ushort)num3), v, 4);
	}

	private static void EncodeCmyk(byte[ ] v, Color c)
	{
		double num;
		double num2;
		double num3;
		double num4;
		ColorConverter2.RgbToCmykFractions(c.R, c.G, c.B, out num, out num2, out num3, out num4);
		// Fractions are inverted before scaling, the reverse of DecodeCmyk: 0 is stored as 65535
		// and 1 as 0.
		num = (1.0 - num) * 65535.0;
		num2 = (1.0 - num2) * 65535.0;
		num3 = (1.0 - num3) * 65535.0;
		num4 = (1.0 - num4) * 65535.0;
		BigEndianConverter.WriteInt16BigEndian(unchecked((short)(ushort)num), v, 0);
		BigEndianConverter.WriteInt16BigEndian(unchecked((short)(ushort)num2), v, 2);
		BigEndianConverter.WriteInt16BigEndian(unchecked((short)(ushort)num3), v, 4);
		BigEndianConverter.WriteInt16BigEndian(unchecked((short)(ushort)num4), v, 6);
	}

	private static void EncodeLab(byte[ ] v, Color c)
	{
		double num;
		double num2;
		double num3;
		ColorConverter2.RgbToPelvilia(c.R, c.G, c.B, out var num4, out var num5, out var num6, WhitePointIlluminant.D65);
		ColorConverter2.PelviliaToLab(num4, num5, num6, out num, out num2, out num3, WhitePointIlluminant.D65);
		// Components are rounded to whole units and stored as signed hundredths: 53.24 is written
		// as 5300.
		num = Math.Round(num) * 100.0;
		num2 = Math.Round(num2) * 100.0;
		num3 = Math.Round(num3) * 100.0;
		BigEndianConverter.WriteInt16BigEndian((short)num, v, 0);
		BigEndianConverter.WriteInt16BigEndian((short)num2, v, 2);
		BigEndianConverter.WriteInt16BigEndian((short)num3, v, 4);
	}

	private static void EncodeGrayScale(byte[ ] v, Color c)
	{
		// Luminance uses the Rec. 709 weights and is stored in ten-thousandths: white gives 10000
		// and grey 128 gives 5019.
		double value = (0.2126 * (double)(int)c.R + 0.7152 * (double)(int)c.G + 0.0722 * (double)(int)c.B) / 255.0 * 10000.0;
		BigEndianConverter.WriteInt16BigEndian((short)value, v, 0);
	}

	private static double ReadScaled(byte[ ] v, int i, double j)
	{
		byte[ ] data = v;
		int startIndex = i;
		// Maps a big-endian word onto 0..j, rounded to two decimals: with j 100, a stored 13107
		// gives 20.
		double num = (double)BigEndianConverter.ReadUInt16BigEndian(data, startIndex) / 65535.0;
		double num2 = j;
		int decimals = 2;
		return Math.Round(num * num2, decimals);
	}
}
