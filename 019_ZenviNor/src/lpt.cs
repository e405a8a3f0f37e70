/*
 * Converts 4-byte ink samples to 3 bytes per pixel, written in the reverse order of the first
 * three inputs. Source rows are bqpo bytes apart.
 */
using System;
using System.Linq;

internal sealed class lpt : ColorConverterBase
			{
			public lpt()
				{
				}

			protected override void __ncf787464dc9735b8d28e5265(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
				{
				int lineStart = sourceOffset;
				int row = 0;

				while (row < height)
					{
					int targetIndex, sourceIndex;
					targetIndex = row * targetStride + targetOffset;
					sourceIndex = lineStart;

					int column = 0;
					while (column < width)
						{
						var cyan = 1 - source[sourceIndex++] / 255.0;
						var magenta = 1 - source[sourceIndex++] / 255.0;
						var yellow = 1 - source[sourceIndex++] / 255.0;
						var black = 1 - source[sourceIndex++] / 255.0;

						// Because 1 - cyan equals the byte over 255, each result is a channel byte
						// times the fourth byte over 255. All bytes at 255 give 255, and a fourth
						// byte of 0 gives 0.
						target[targetIndex++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - yellow) * (1 - black)));
						target[targetIndex++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - magenta) * (1 - black)));
						target[targetIndex++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - cyan) * (1 - black)));
						column++;
						}

					lineStart += bqpo;
					row++;
					}
				}
			}
