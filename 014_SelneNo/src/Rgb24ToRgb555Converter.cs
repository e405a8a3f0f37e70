/// <summary>
/// Packs each three-byte pixel into two little-endian bytes of 5-bit fields: the first byte goes to
/// bits 10–14, the second to bits 5–9, the third to bits 0–4. Each value is divided by 8.2258 and
/// rounded, so 255 becomes 31.
/// </summary>
internal sealed class Rgb24ToRgb555Converter : PixelRowConverter3
{
	protected override void ConvertPixels(byte[] src, int startIndex, int srcStride, int width, int height, byte[] dst, int dstStartIndex, int dstStride)
	{
		for (int i = 0; i < height; i++)
		{
			int num = startIndex + TargetStride * i;
			int num2 = i * dstStride + dstStartIndex;
			for (int j = 0; j < width; j++)
			{
				int num3 = j * 3 + num;
				byte b = src[num3++];
				byte b2 = src[num3++];
				byte b3 = src[num3];
				int num4 = ((int)((double)b3 / 8.225806451612904 + 0.5) & 0x1F) | (((int)((double)b2 / 8.225806451612904 + 0.5) & 0x1F) << 5) | (((int)((double)b / 8.225806451612904 + 0.5) & 0x1F) << 10);
				dst[num2++] = (byte)num4;
				dst[num2++] = (byte)((num4 & 0xFF00) >> 8);
			}
		}
	}
}
