/*
 * Packs 32-bit pixel values into 16-bit 5-5-5 words, two bytes per pixel with the low byte first,
 * and starts each row at EndByte times the row index.
 */
using Aspose.PSD;

internal sealed class Rgb555RowPacker : ColorPaletteImage
{
	public Rgb555RowPacker(BmpFile file, StreamContainer stream)
		: base(file, stream, null)
	{
	}

	protected override void PackRows(byte[] imageValues, int[] array2, Rectangle rectangle, ScanlineReaderBase.ScanlineBounds scanLinesInfo)
	{
		int height = rectangle.Height;
		int width = rectangle.Width;
		int num = 0;
		for (int i = 0; i < height; i++)
		{
			int num2 = scanLinesInfo.EndByte * i;
			for (int j = 0; j < width; j++)
			{
				int num3 = array2[num++];
				double num4 = num3 & 0xFF;
				double num5 = (num3 >> 8) & 0xFF;
				double num6 = (num3 >> 16) & 0xFF;
				// Each 8-bit channel is divided by 255/31 and rounded, so 255 becomes 31 and 128
				// becomes 16. The lowest byte lands in bits 0-4, the next in bits 5-9 and the
				// third in bits 10-14, so bit 15 stays 0.
				int num7 = (31 & (int)(num4 / 8.225806451612904 + 0.5)) | ((31 & (int)(num5 / 8.225806451612904 + 0.5)) << 5) | ((31 & (int)(num6 / 8.225806451612904 + 0.5)) << 10);
				imageValues[num2++] = (byte)num7;
				imageValues[num2++] = (byte)((num7 & 0xFF00) >> 8);
			}
		}
	}
}
