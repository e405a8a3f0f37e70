/*
 * Converts YCbCr samples into four bytes per pixel, going through an RGB-to-CMYK step with K taken
 * out. In the final formula 255·(1 − C′)(1 − K), and since C′ = (C − K)/(1 − K), the first three
 * bytes reduce to the clamped red, green and blue. The fourth byte is 255·(1 − K), the largest of
 * the three. ConvertRows18 decodes interleaved triples with the 1.402, 0.34414, 0.71414 and 1.772
 * factors. ConvertIndexedRows reads three separate planes and uses the base class's lookup tables.
 */
using System;
using ZenviNor;

internal sealed class YCbCrToCmykConverter : YCbCrConverterBase
{
	protected override void ConvertRows18(byte[] src, int offset, int step, int count, int numRows, byte[] dest, int di, int inc)
	{
		short v = 0;
		short v2 = 0;
		float v3 = 0f;
		float v4 = 0f;
		int num = 0;
		// The loop covers src from index 0 to the end in steps of three and writes dest from index
		// 0. A src length that is not a multiple of 3 would read past the end.
		for (int i = 0; i < src.Length; i += 3)
		{
			byte b = src[i];
			byte b2 = src[i + 1];
			v = b2;
			byte b3 = src[i + 2];
			v2 = b3;
			v3 = (float)((double)(int)b + 1.402 * (double)(v2 - 128));
			v4 = (float)((double)(int)b - 0.34414 * (double)(v - 128) - 0.71414 * (double)(v2 - 128));
			float num2 = (float)((double)(int)b + 1.772 * (double)(v - 128));
			float num3 = 1f - v3 / 255f;
			float num4 = 1f - v4 / 255f;
			float num5 = 1f - num2 / 255f;
			float num6 = Math.Min(Math.Min(Math.Min(1f, num3), num4), num5);
			// When K is about 1, the colour parts are zeroed, which also avoids dividing by zero.
			if (Math.Abs(num6 - 1f) < 0.001)
			{
				num5 = 0f;
				num4 = 0f;
				num3 = 0f;
			}
			else
			{
				num3 = (num3 - num6) / (1f - num6);
				num4 = (num4 - num6) / (1f - num6);
				num5 = (num5 - num6) / (1f - num6);
			}
			dest[num++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - num3) * (1f - num6)));
			dest[num++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - num4) * (1f - num6)));
			dest[num++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - num5) * (1f - num6)));
			dest[num++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - num6)));
		}
	}

	protected override void ConvertIndexedRows(Rectangle rectDest, byte[][] tables, int offset, int step, int count, int numRows, byte[] dest, int inc, int di, int rectInc)
	{
		int num = 0;
		float num2;
		float num7;
		float num8;
		float num9;
		int num3 = rectInc - rectDest.Width;
		// offset moves to the rectangle's top-left corner, with rectInc as the plane row stride.
		// num3 then skips the columns outside the rectangle at the end of each row.
		offset = offset + rectDest.Left + rectDest.Top * rectInc;
		int num4 = PaletteLookup.cajx();
		byte[] array = PaletteLookup.cajz();
		byte[] array4 = tables[0];
		byte[] array5 = tables[1];
		byte[] array6 = tables[2];
		for (int i = 0; i < rectDest.Height; i++)
		{
			for (int j = rectDest.Left; j < rectDest.Right; j++)
			{
				byte b7 = array4[offset];
				byte b5 = array5[offset];
				byte b6 = array6[offset];
				// Y plus the base from cajx indexes the cajz array, and each chroma table adds its
				// own shift. For green, the two terms are summed and shifted right by 16, as
				// fixed-point.
				int offset2 = b7 + num4;
				byte b = array[offset2 + YCbCrConverterBase.crToRed[b6]];
				byte b2 = array[offset2 + (YCbCrConverterBase.cbToGreen[b5] + YCbCrConverterBase.bzig[b6] >> 16)];
				byte b3 = array[offset2 + YCbCrConverterBase.cbToBlue[b5]];
				num7 = 1f - (float)(int)b / 255f;
				num8 = 1f - (float)(int)b2 / 255f;
				num9 = 1f - (float)(int)b3 / 255f;
				num2 = Math.Min(Math.Min(Math.Min(1f, num7), num8), num9);
				if (Math.Abs(num2 - 1f) < 0.001)
				{
					num9 = (num8 = (num7 = 0f));
				}
				else
				{
					num7 = (num7 - num2) / (1f - num2);
					num8 = (num8 - num2) / (1f - num2);
					num9 = (num9 - num2) / (1f - num2);
				}
				dest[num++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - num7) * (1f - num2)));
				dest[num++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - num8) * (1f - num2)));
				dest[num++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - num9) * (1f - num2)));
				dest[num++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - num2)));
				offset++;
			}
			offset += num3;
		}
	}
}
