/// <summary>
/// Expands 3-byte pixels to 4 bytes by writing the three bytes in reverse order and adding 255 as
/// the fourth. Source rows are bqpo bytes apart and target rows are targetStride apart.
/// </summary>
internal sealed class leh : ColorConverterBase
				{
				public leh()
					{
					}

				protected override void __ncf787464dc9735b8d28e5265(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
					{
					int targetIndex, sourceIndex, row;
					for (row = 0; row < height; row++)
						{
						int column;
						int lineStart = sourceOffset + bqpo * row;
						targetIndex = row * targetStride + targetOffset;
						sourceIndex = lineStart;
						column = 0;
						while (column < width)
							{
							byte first = source[sourceIndex++], second = source[sourceIndex++], third = source[sourceIndex++];
							target[targetIndex++] = third;
							target[targetIndex++] = second;
							target[targetIndex++] = first;
							target[targetIndex++] = 255;
							column++;
							}
						}
					}
				}
