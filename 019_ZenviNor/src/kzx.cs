/*
 * Converts 16-bit packed pixels into 4 output bytes by splitting each colour into CMYK and
 * recombining it. The first method reads 5-5-5 samples and the second reads 5-6-5, and both then
 * run the same per-pixel arithmetic. Source rows are bqpo bytes apart and target rows are
 * targetStride apart.
 */
using System;
using System.Linq;

internal sealed class kzx : ucg
	{
	public kzx()
		{
		}

	protected override void __n4cacc3edc259e12cf0be8947(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
		{
		int targetIndex;
		double black;
		for (var row = 0; row < height; row++)
			{
			var lineStart = sourceOffset + bqpo * row;
			targetIndex = row * targetStride + targetOffset;
			var byteOffset = 0;

			for (var column = 0; column < width; column++)
				{
				// Each pixel is two bytes, low byte first. In this method bit 15 is never read.
				var value = source[lineStart + byteOffset] | (source[lineStart + byteOffset + 1] << 8);
				// 8.2258... is 255 / 31, so each 5-bit field spans 0 to 255 with rounding. A field
				// of 31 gives 255 and a field of 16 gives 132.
				byte red = (byte)(8.225806451612904 * ((value & 31744) >> 10) + 0.5);
				byte green = (byte)(8.225806451612904 * ((value & 992) >> 5) + 0.5);
				byte blue = (byte)(8.225806451612904 * (value & 31) + 0.5);

				// Pure black and pure white are written directly. For black, 1 - black would be
				// zero and the division below would divide by zero.
				if (blue == 0 && green == 0 && red == 0)
					{
					target[targetIndex++] = 0;
					target[targetIndex++] = 0;
					target[targetIndex++] = 0;
					target[targetIndex++] = 0;
					}
				else if (blue == 255 && green == 255 && red == 255)
					{
					target[targetIndex++] = 255;
					target[targetIndex++] = 255;
					target[targetIndex++] = 255;
					target[targetIndex++] = 255;
					}
				else
					{
					double yellow = 1 - blue / 255.0;
					double magenta = 1 - green / 255.0;
					double cyan = 1 - red / 255.0;

					// black is the smallest ink, which equals 1 minus the largest of red, green
					// and blue over 255.
					black = Math.Min(Math.Min(Math.Min(1, cyan), magenta), yellow);

					cyan = (cyan - black) / (1 - black);
					magenta = (magenta - black) / (1 - black);
					yellow = (yellow - black) / (1 - black);

					// Recombining gives (1 - c)(1 - k) = red / 255. The bytes therefore come out
					// as roughly red, green, blue and the largest of the three, less any
					// floating-point truncation. For example, 200, 100, 50 gives about 200, 100,
					// 50, 200.
					byte first = (byte)Math.Max(0, Math.Min(255, 255 * (1 - cyan) * (1 - black)));
					byte second = (byte)Math.Max(0, Math.Min(255, 255 * (1 - magenta) * (1 - black)));
					byte third = (byte)Math.Max(0, Math.Min(255, 255 * (1 - yellow) * (1 - black)));
					byte fourth = (byte)Math.Max(0, Math.Min(255, 255 * (1 - black)));

					target[targetIndex++] = first;
					target[targetIndex++] = second;
					target[targetIndex++] = third;
					target[targetIndex++] = fourth;
					}
				byteOffset += 2;
				}
			}
		}

	/// <summary>
	/// This method matches the one above but reads 5-6-5 fields: red in bits 11-15, green in bits
	/// 5-10 and blue in bits 0-4.
	/// </summary>
	protected override void ConvertRgb555Rows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
		{
		int targetIndex;
		double black;
		for (var row = 0; row < height; row++)
			{
			var lineStart = sourceOffset + bqpo * row;
			targetIndex = row * targetStride + targetOffset;
			var byteOffset = 0;

			for (var column = 0; column < width; column++)
				{
				var value = source[lineStart + byteOffset] | (source[lineStart + byteOffset + 1] << 8);
				byte red = (byte)(8.225806451612904 * ((value & 63488) >> 11) + 0.5);
				// 4.0476... is 255 / 63, which scales the 6-bit green field onto 0-255.
				byte green = (byte)(4.0476190476190474 * ((value & 2016) >> 5) + 0.5);
				byte blue = (byte)(8.225806451612904 * (value & 31) + 0.5);

				if (blue == 0 && green == 0 && red == 0)
					{
					target[targetIndex++] = 0;
					target[targetIndex++] = 0;
					target[targetIndex++] = 0;
					target[targetIndex++] = 0;
					}
				else if (blue == 255 && green == 255 && red == 255)
					{
					target[targetIndex++] = 255;
					target[targetIndex++] = 255;
					target[targetIndex++] = 255;
					target[targetIndex++] = 255;
					}
				else
					{
					double yellow = 1 - blue / 255.0;
					double magenta = 1 - green / 255.0;
					double cyan = 1 - red / 255.0;

					black = Math.Min(Math.Min(Math.Min(1, cyan), magenta), yellow);

					cyan = (cyan - black) / (1 - black);
					magenta = (magenta - black) / (1 - black);
					yellow = (yellow - black) / (1 - black);

					byte first = (byte)Math.Max(0, Math.Min(255, 255 * (1 - cyan) * (1 - black)));
					byte second = (byte)Math.Max(0, Math.Min(255, 255 * (1 - magenta) * (1 - black)));
					byte third = (byte)Math.Max(0, Math.Min(255, 255 * (1 - yellow) * (1 - black)));
					byte fourth = (byte)Math.Max(0, Math.Min(255, 255 * (1 - black)));

					target[targetIndex++] = first;
					target[targetIndex++] = second;
					target[targetIndex++] = third;
					target[targetIndex++] = fourth;
					}
				byteOffset += 2;
				}
			}
		}
	}
