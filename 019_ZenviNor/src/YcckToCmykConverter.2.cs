/*
 * Turns three-channel luma and chroma pixels into four bytes per pixel by way of RGB and CMYK.
 * ConvertYcckToCmyk reads an interleaved buffer three bytes at a time using the JFIF YCbCr
 * constants. ConvertYcckRegion reads a rectangle of three separate planes and gets RGB from lookup
 * tables. Both take K from the smallest inverted channel and write output from index 0.
 */
using ZenviNor;

internal sealed class YcckToCmykConverter : DitherBase
{
	protected override void ConvertYcckToCmyk(byte[] input, int pixOff, int copyWidth, int copyHeight, int copyRows, byte[] output, int outOff, int outWidth)
	{
		int num = 0;
		int num2 = 0;
		while (num2 < input.Length)
		{
			short luma = input[num2];
			short blueDiff = input[num2 + 1];
			short redDiff = input[num2 + 2];
			float red = (float)(luma + 1.402 * (redDiff - 128));
			float green = (float)(luma - 0.34414 * (blueDiff - 128) - 0.71414 * (redDiff - 128));
			float blue = (float)(luma + 1.772 * (blueDiff - 128));
			float num6 = 1f - red / 255f;
			float num7 = 1f - green / 255f;
			float num8 = 1f - blue / 255f;
			// K is the smallest of the three values 1 minus channel/255, capped at 1.
			float num9 = System.Math.Min(System.Math.Min(System.Math.Min(1f, num6), num7), num8);
			// Near-black pixels skip the division by 1 - K, which would be close to zero.
			if (System.Math.Abs(num9 - 1f) < 0.001)
			{
				num8 = (num7 = (num6 = 0f));
			}
			else
			{
				num6 = (num6 - num9) / (1f - num9);
				num7 = (num7 - num9) / (1f - num9);
				num8 = (num8 - num9) / (1f - num9);
			}
			// Outside the near-black case, (1 - C')(1 - K) equals 1 - C, so the first three bytes
			// are the clamped RGB; pure red 255,0,0 gives 255,0,0,255.
			output[num++] = (byte)System.Math.Max(0f, System.Math.Min(255f, 255f * (1f - num6) * (1f - num9)));
			output[num++] = (byte)System.Math.Max(0f, System.Math.Min(255f, 255f * (1f - num7) * (1f - num9)));
			output[num++] = (byte)System.Math.Max(0f, System.Math.Min(255f, 255f * (1f - num8) * (1f - num9)));
			output[num++] = (byte)System.Math.Max(0f, System.Math.Min(255f, 255f * (1f - num9)));
			num2 += 3;
		}
	}

	protected override void ConvertYcckRegion(Rectangle rect, byte[][] channels, int sourceOffset, int copyWidth, int copyHeight, int copyRows, byte[] output, int outOff, int outWidth, int stride)
	{
		int num = 0;
		// This is the index step from the end of one rect row to the start of the next; for
		// example, stride 100 and width 40 give 60.
		int num2 = stride - rect.Width;
		int num3 = sourceOffset + rect.Left + rect.Top * stride;
		int num4 = ScratchTables.beud();
		byte[] array = ScratchTables.beuf();
		byte[] array2 = channels[0];
		byte[] array3 = channels[1];
		byte[] array4 = channels[2];
		for (int i = 0; i < rect.Height; i++)
		{
			for (int j = rect.Left; j < rect.Right; j++)
			{
				byte b = array2[num3];
				byte b2 = array3[num3];
				byte b3 = array4[num3];
				// All three planes share one index. Each channel is read from beuf at Y plus
				// beud() plus a chroma offset, and the sum of caid and caie is first shifted right
				// by 16.
				int num5 = (int)(b + num4);
				float num6 = (float)array[num5 + DitherBase.caif[(int)b3]] / 255f;
				float num7 = (float)array[num5 + (DitherBase.caid[(int)b2] + DitherBase.caie[(int)b3] >> 16)] / 255f;
				float num8 = (float)array[num5 + DitherBase.caic[(int)b2]] / 255f;
				float num9 = 1f - num6;
				float num10 = 1f - num7;
				float num11 = 1f - num8;
				float num12 = System.Math.Min(System.Math.Min(System.Math.Min(1f, num9), num10), num11);
				if (System.Math.Abs(num12 - 1f) < 0.001)
				{
					num11 = (num10 = (num9 = 0f));
				}
				else
				{
					num9 = (num9 - num12) / (1f - num12);
					num10 = (num10 - num12) / (1f - num12);
					num11 = (num11 - num12) / (1f - num12);
				}
				output[num++] = (byte)System.Math.Max(0f, System.Math.Min(255f, 255f * (1f - num9) * (1f - num12)));
				output[num++] = (byte)System.Math.Max(0f, System.Math.Min(255f, 255f * (1f - num10) * (1f - num12)));
				output[num++] = (byte)System.Math.Max(0f, System.Math.Min(255f, 255f * (1f - num11) * (1f - num12)));
				output[num++] = (byte)System.Math.Max(0f, System.Math.Min(255f, 255f * (1f - num12)));
				num3++;
			}
			num3 += num2;
		}
	}
}
