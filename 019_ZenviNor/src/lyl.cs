/*
 * Converts ink samples to 4 output bytes. The first three are the channel bytes in reverse order,
 * each scaled by the fourth byte over 255. The last is the source's fifth byte or 255.
 */
using System;
using System.Linq;

internal sealed class lyl : ColorConverterBase
			{
			public lyl()
				{
				}

			protected override void __ncf787464dc9735b8d28e5265(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
				{
				int lineStart, targetIndex, row, column;
				double black;
				// When bqpq.boal() reports 5, a fifth source byte is read and passed through.
				// Otherwise each pixel is 4 bytes and the fourth output byte is 255.
				var hasAlpha = bqpq.boal() == 5;
				row = 0;
				while (row < height)
					{
					int sourceIndex;
					lineStart = sourceOffset + bqpo * row;
					targetIndex = row * targetStride + targetOffset;
					sourceIndex = lineStart;
					column = 0;
					while (column < width)
						{
						var cyan = 1 - source[sourceIndex++] / 255.0;
						var magenta = 1 - source[sourceIndex++] / 255.0;
						var yellow = 1 - source[sourceIndex++] / 255.0;
						black = 1 - source[sourceIndex++] / 255.0;

						target[targetIndex++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - yellow) * (1 - black)));
						target[targetIndex++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - magenta) * (1 - black)));
						target[targetIndex++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - cyan) * (1 - black)));
						target[targetIndex++] = hasAlpha ? source[sourceIndex++] : (byte)255;
						column++;
						}
					row++;
					}
				}
			}
