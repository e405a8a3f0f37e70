/// <summary>
/// Expands 16-bit 5-5-5 pixels, stored low byte first, into three bytes in red, green, blue order.
/// Bit 15 is never read, and source rows are abov bytes apart.
/// </summary>
internal sealed class lgy : GrayscaleConverterBase
				{
				public lgy()
					{
					}

				protected override void __ncf787464dc9735b8d28e5265(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
					{
					int byteOffset, row, column;
					for (row = 0; row < height; row++)
						{
						int lineStart, targetIndex;
						lineStart = sourceOffset + abov * row;
						targetIndex = row * targetStride + targetOffset;
						byteOffset = 0;
						column = 0;
						while (column < width)
							{
							var value = source[lineStart + byteOffset] | (source[lineStart + byteOffset + 1] << 8);
							// Multiplying by 255 / 31 and adding 0.5 rounds each 5-bit field onto
							// 0-255. A field of 31 gives 255 and a field of 1 gives 8.
							byte red = (byte)(8.225806451612904 * ((value & 31744) >> 10) + 0.5);
							byte green = (byte)(8.225806451612904 * ((value & 992) >> 5) + 0.5);
							byte blue = (byte)(8.225806451612904 * (value & 31) + 0.5);
							target[targetIndex++] = red;
							target[targetIndex++] = green;
							target[targetIndex++] = blue;
							byteOffset += 2;
							column++;
							}
						}
					}
				}
