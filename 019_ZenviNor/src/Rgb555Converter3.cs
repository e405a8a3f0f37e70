/// <summary>
/// Expands 16-bit little-endian 5-5-5 pixels to four bytes per pixel. Bits 10–14 are written first,
/// bits 0–4 third, and the alpha byte is set to 255. Each 5-bit field is scaled by 255/31 and
/// rounded.
/// </summary>
internal sealed class Rgb555Converter3 : PixelFormatConverter
{
	protected override void ConvertRows(byte[] src, int offset, int step, int count, int numRows, byte[] dest, int di, int inc)
	{
		for (int i = 0; i < numRows; i++)
		{
			int num = offset + DestStride * i;
			int num2 = i * inc + di;
			for (int j = 0; j < count; j++)
			{
				int num3 = j * 2;
				int num4 = src[num + num3] | (src[num + num3 + 1] << 8);
				byte b = (byte)(8.225806451612904 * (double)((num4 & 0x7C00) >> 10) + 0.5);
				byte b2 = (byte)(8.225806451612904 * (double)((num4 & 0x3E0) >> 5) + 0.5);
				byte b3 = (byte)(8.225806451612904 * (double)(num4 & 0x1F) + 0.5);
				dest[num2++] = b;
				dest[num2++] = b2;
				dest[num2++] = b3;
				dest[num2++] = byte.MaxValue;
			}
		}
	}
}
