/*
 * Builds RawColor values from separate channel numbers by packing them into one integer, with the
 * first argument in the highest bits, and storing it through SetAsInt or SetAsLong.
 */
namespace Aspose.PSD.FileFormats.Psd.Core.RawColor
{
	public class RawColorHelper
	{
		public static RawColor CreateArgb8BitColor(byte a, byte r, byte g, byte b)
		{
			RawColor rawColor = new RawColor(PixelDataFormat.Rgba32Bpp, 0);
			// Example: a=0xFF, r=0x10, g=0x20, b=0x30 packs to 0xFF102030; any alpha of 0x80 or
			// more makes the int negative.
			int value = (int)a << 24 | (int)r << 16 | (int)g << 8 | b;
			rawColor.SetAsInt(value);
			return rawColor;
		}

		public static RawColor CreateArgb8BitColor(Color drawingColor)
		{
			RawColor rawColor = new RawColor(PixelDataFormat.Rgba32Bpp, 0);
			// ToArgb yields the same alpha-high byte order as the packing in the byte overload.
			int value = drawingColor.ToArgb();
			rawColor.SetAsInt(value);
			return rawColor;
		}

		public static RawColor CreateArgb16BitColor(ushort a, ushort r, ushort g, ushort b)
		{
			RawColor rawColor = new RawColor(PixelDataFormat.Rgba64Bpp, 0);
			// Each channel takes 16 bits, so alpha fills bits 48 to 63.
			long value = (long)a << 48 | (long)r << 32 | (long)g << 16 | (long)b;
			rawColor.SetAsLong(value);
			return rawColor;
		}

		public static RawColor CreateCmyk16BitBitColor(ushort c, ushort m, ushort y, ushort k)
		{
			// The four 16-bit components are listed here directly instead of taken from a
			// PixelDataFormat.
			RawColor rawColor = new RawColor(new ColorComponent[4]
			{
				new ColorComponent(16, "c"),
				new ColorComponent(16, "m"),
				new ColorComponent(16, "y"),
				new ColorComponent(16, "k")
			});
			// Cyan ends up in the top 16 bits and black in the lowest.
			long value = (long)c << 48 | (long)m << 32 | (long)y << 16 | (long)k;
			rawColor.SetAsLong(value);
			return rawColor;
		}

		public static RawColor CreateCmyk8BitColor(byte c, byte m, byte y, byte k)
		{
			RawColor rawColor = new RawColor(PixelDataFormat.GetCmyk(8), 0);
			int value = (int)c << 24 | (int)m << 16 | (int)y << 8 | k;
			rawColor.SetAsInt(value);
			return rawColor;
		}
	}
}
