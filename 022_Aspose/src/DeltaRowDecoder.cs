using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.Enums;

internal sealed class DeltaRowDecoder : PackedBitReader
{
	private readonly int bytesPerPixel;

	private readonly bool isLittleEndian;

	private int lastRed;

	private int lastGreen;

	private int lastBlue;

	private int lastAlpha;

	/// <summary>
	/// Each pixel is four 16-bit samples; bytesPerPixel is pixelLength / 8, so 64 bits gives an
	/// 8-byte step.
	/// </summary>
	public DeltaRowDecoder(int pixelLength, int ditheringValue, int width, Rectangle virtualRect, TiffByteOrder byteOrder)
		: base(pixelLength, ditheringValue, width, virtualRect)
	{
		bytesPerPixel = pixelLength / 8;
		isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
	}

	/// <summary>
	/// Samples are deltas from the previous pixel in the row; running sums wrap modulo 65536 and
	/// persist across calls until BeginRow resets them.
	/// </summary>
	protected override void EmitRun(object bitmap, ref int k, IList<byte> array, int inputIndexOffset, int x, int count)
	{
		int[] pixels = (int[])bitmap;
		int num = lastRed;
		int num2 = lastGreen;
		int num3 = lastBlue;
		int num4 = lastAlpha;
		bool obj = isLittleEndian;
		// 0.0038910506 is 255 / 65535, scaling 16-bit samples to 8 bits; 65535 maps to 255.
		float num5 = 0.0038910506f;
		for (int i = 0; i < count; i++)
		{
			int num6;
			int num7;
			int num8;
			int num9;
			if (obj)
			{
				num6 = (array[inputIndexOffset + 1] << 8) | array[inputIndexOffset];
				num7 = (array[inputIndexOffset + 3] << 8) | array[inputIndexOffset + 2];
				num8 = (array[inputIndexOffset + 5] << 8) | array[inputIndexOffset + 4];
				num9 = (array[inputIndexOffset + 7] << 8) | array[inputIndexOffset + 6];
			}
			else
			{
				num6 = (array[inputIndexOffset] << 8) | array[inputIndexOffset + 1];
				num7 = (array[inputIndexOffset + 2] << 8) | array[inputIndexOffset + 3];
				num8 = (array[inputIndexOffset + 4] << 8) | array[inputIndexOffset + 5];
				num9 = (array[inputIndexOffset + 6] << 8) | array[inputIndexOffset + 7];
			}
			num = (num + num6) & 0xFFFF;
			num2 = (num2 + num7) & 0xFFFF;
			num3 = (num3 + num8) & 0xFFFF;
			num4 = (num4 + num9) & 0xFFFF;
			int num10;
			int num11;
			int num12;
			// Colour is divided by alpha (un-premultiplied) before scaling; zero alpha skips the
			// division to avoid dividing by zero.
			if (num4 != 0)
			{
				float num13 = 65535f / (float)num4;
				num10 = (int)((float)num * num13 + 0.5);
				num11 = (int)((float)num2 * num13 + 0.5);
				num12 = (int)((float)num3 * num13 + 0.5);
			}
			else
			{
				num10 = num;
				num11 = num2;
				num12 = num3;
			}
			num10 = (int)((float)num10 * num5 + 0.5f);
			num11 = (int)((float)num11 * num5 + 0.5f);
			num12 = (int)((float)num12 * num5 + 0.5f);
			int num14 = (int)((float)num4 * num5 + 0.5f);
			// Un-premultiplying can push colour above 65535, so each channel is clamped to 255
			// after scaling.
			if (num10 > 255)
			{
				num10 = 255;
			}
			if (num11 > 255)
			{
				num11 = 255;
			}
			if (num12 > 255)
			{
				num12 = 255;
			}
			if (num14 > 255)
			{
				num14 = 255;
			}
			// Packed as ARGB with alpha in the top byte.
			int num15 = (num14 << 24) | (num10 << 16) | (num11 << 8) | num12;
			pixels[k++] = num15;
			inputIndexOffset += bytesPerPixel;
		}
		lastRed = num;
		lastGreen = num2;
		lastBlue = num3;
		lastAlpha = num4;
	}

	/// <summary>
	/// Advances the running sums over skipped pixels without writing output, so later runs in the
	/// row keep correct predictions.
	/// </summary>
	protected override void EmitRowBytes(IList<byte> inputColor, int inputIndexOffset, int outputIndexOffset, int count)
	{
		int num = lastRed;
		int num2 = lastGreen;
		int num3 = lastBlue;
		int num4 = lastAlpha;
		bool obj = isLittleEndian;
		for (int i = 0; i < count; i++)
		{
			int num5;
			int num6;
			int num7;
			int num8;
			if (obj)
			{
				num5 = (inputColor[inputIndexOffset + 1] << 8) | inputColor[inputIndexOffset];
				num6 = (inputColor[inputIndexOffset + 3] << 8) | inputColor[inputIndexOffset + 2];
				num7 = (inputColor[inputIndexOffset + 5] << 8) | inputColor[inputIndexOffset + 4];
				num8 = (inputColor[inputIndexOffset + 7] << 8) | inputColor[inputIndexOffset + 6];
			}
			else
			{
				num5 = (inputColor[inputIndexOffset] << 8) | inputColor[inputIndexOffset + 1];
				num6 = (inputColor[inputIndexOffset + 2] << 8) | inputColor[inputIndexOffset + 3];
				num7 = (inputColor[inputIndexOffset + 4] << 8) | inputColor[inputIndexOffset + 5];
				num8 = (inputColor[inputIndexOffset + 6] << 8) | inputColor[inputIndexOffset + 7];
			}
			num = (num + num5) & 0xFFFF;
			num2 = (num2 + num6) & 0xFFFF;
			num3 = (num3 + num7) & 0xFFFF;
			num4 = (num4 + num8) & 0xFFFF;
			inputIndexOffset += bytesPerPixel;
		}
		lastRed = num;
		lastGreen = num2;
		lastBlue = num3;
		lastAlpha = num4;
	}

	/// <summary>
	/// Prediction restarts from zero at the start of every row.
	/// </summary>
	protected override void BeginRow()
	{
		lastAlpha = 0;
		lastRed = 0;
		lastGreen = 0;
		lastBlue = 0;
	}
}
