/*
 * Maps one 4-byte float per pixel onto four output bytes: three equal grey bytes, then the float
 * clamped to 0-255 and truncated.
 */
using System;
using System.Linq;

internal sealed class lyn : ColorConverterBase
				{
				public lyn()
					{
					}

				protected override void __ncf787464dc9735b8d28e5265(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
					{
					int lineStart, targetIndex, column, row;
					double x;

					byte gray;
					row = 0;
					while (row < height)
						{
						lineStart = sourceOffset + bqpo * row;
						targetIndex = row * targetStride + targetOffset;

						column = 0;
						while (column < width)
							{
							var offset = column * 4 + lineStart;
							var sample = BitConverter.ToSingle(source, offset);
							x = sample / 255.0;
							// level equals x whenever x is below 1, so both branches set x to 0
							// for any finite sample. As a result the grey bytes come out 0.
							double level = Math.Min(1, x);
							if (Math.Abs(level - 1) < 0.001)
								{
								x = 0;
								}
							else
								{
								x = (x - level) / (1 - level);
								}

							gray = (byte)Math.Max(0, Math.Min(255, 255 * x));
							target[targetIndex++] = gray;
							target[targetIndex++] = gray;
							target[targetIndex++] = gray;
							target[targetIndex++] = (byte)Math.Max(0, Math.Min(255, 255 * level));
							column++;
							}
						row++;
						}
					}
				}
