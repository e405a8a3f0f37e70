/// <summary>
/// Drops the fourth byte of each 4-byte pixel and writes the first three unchanged, so each target
/// pixel takes 3 bytes.
/// </summary>
internal sealed class lfw : ColorConverterBase
					{
					public lfw()
						{
						}

					protected override void __ncf787464dc9735b8d28e5265(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
						{
						int targetIndex;
						int lineStart, row, offset;
						for (row = 0; row < height; row++)
							{
							int column;
							lineStart = sourceOffset + bqpo * row;
							targetIndex = row * targetStride + targetOffset;
							column = 0;
							while (column < width)
								{
								// Each pixel's start is computed from its column at four bytes per
								// pixel, not kept as a running index.
								offset = (column * 4 + lineStart);
								byte first = source[offset++], second = source[offset++], third = source[offset];
								target[targetIndex++] = first;
								target[targetIndex++] = second;
								target[targetIndex++] = third;
								column++;
								}
							}
						}
					}
