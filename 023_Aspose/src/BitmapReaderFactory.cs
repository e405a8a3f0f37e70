/*
 * Picks the pixel decoder for a bitmap from its bit count, after rejecting compression modes it
 * cannot read. The 8-, 4- and 1-bit readers also get the palette, while the 32-, 24- and 16-bit
 * readers decode without one.
 */
using System;

internal static class BitmapReaderFactory
{
	public static BitmapCodecBase CreateReader(ByteSource source, BitmapInfoHeader header, ColorPalette3 palette, DecodeOptions options)
	{
		// Zero, Bitfields, RLE8 and RLE4 pass this check; any other compression passes only when
		// jkb() is true.
		if (header.jjv() != 0 && header.jjv() != ColorModel2.Bitfields && header.jjv() != ColorModel2.Rle8 && header.jjv() != ColorModel2.Rle4 && !header.jkb())
		{
			throw new NotSupportedException(ResourceStrings.GetString(-1405867212));
		}
		ushort bitCount = header.jju();
		BitmapCodecBase result;
		switch (bitCount)
		{
		case 32:
			result = new PixelDecoder(header, source, options);
			break;
		case 24:
			result = new BgrToArgbConverter(header, source, options);
			break;
		case 16:
			result = new Rgb16Converter(header, source, options);
			break;
		case 8:
			result = new Pixel8Reader(header, source, palette, options);
			break;
		case 4:
			result = new IndexedNibbleDecoder(header, source, palette, options);
			break;
		case 1:
			result = new IndexedPixelReader(header, source, palette, options);
			break;
		// Any other bit count, such as 2 or 64, is rejected, and the count is put into the
		// message.
		default:
			throw new NotSupportedException(string.Format(ResourceStrings.GetString(-1405868918), header.jju()));
		}
		return result;
	}
}
