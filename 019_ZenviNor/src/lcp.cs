/*
 * Turns 4-byte pixels into one luminance value each. Each pixel is read as blue, green, red and a
 * skipped fourth byte. Each result is written as a 4-byte float in the machine's byte order.
 */
using System;
using System.Text;

internal sealed class lcp : ColorConverterBase
	{
	public lcp()
		{
		}

	protected override void __ncf787464dc9735b8d28e5265(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
		{
		int sourceIndex;
		int row = 0;

		while (row < height)
			{
			int targetIndex, column;
			byte[] bytes;
			int lineStart = sourceOffset + bqpo * row;
			targetIndex = row * targetStride + targetOffset;
			sourceIndex = lineStart;

			column = 0;
			while (column < width)
				{
				byte blue = source[sourceIndex++];
				byte green = source[sourceIndex++];
				byte red = source[sourceIndex++];
				sourceIndex++;

				// The Rec. 709 weights sum to 1, so a grey of 128 in all three channels gives
				// about 128.
				var luminance = 0.2126f * red + 0.7152f * green + 0.0722f * blue;
				bytes = BitConverter.GetBytes(luminance);
				Buffer.BlockCopy(bytes, 0, target, targetIndex, bytes.Length);
				targetIndex += bytes.Length;
				column++;
				}

			row++;
			}
		}
	}
