/*
 * Serializes a color record as its two leading values followed by every pixel as a reordered
 * 32-bit integer.
 */
using System.IO;
internal sealed class ColorWriter : PixelWriterBase
{
	public ColorWriter()
	{
	}

	internal override void xUgiFd(BinaryWriter d, Record4 v)
	{
		ColorData colorData = (ColorData)(object)v;
		d.Write(colorData.d());
		d.Write(colorData.v());
		WritePixels(d, colorData.kgg());
	}

	internal static void WritePixels(BinaryWriter d, int[] v)
	{
		int[] array = v;
		for (int i = 0; i < array.Length; i++)
		{
			int num = array[i];
			// Swaps the lowest and third bytes and clears the top byte, so 0x11223344 is written
			// as 0x00443322.
			int value = (num & 0xFF) << 16 | (num & 0xFF00) | (num >> 16 & 0xFF);
			d.Write(value);
		}
	}
}
