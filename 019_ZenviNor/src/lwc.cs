/// <summary>
/// Spreads each grey byte into four bytes: the grey three times, then 255. Source rows hold one
/// byte per pixel and are abov bytes apart; target rows start targetStride apart.
/// </summary>
internal sealed class lwc : GrayscaleConverterBase
				{
				public lwc()
					{
					}

				protected override void __ncf787464dc9735b8d28e5265(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
					{
					byte value;
					int column, row, lineStart, targetIndex;
						for (row = 0; row < height; row++)
						{
						targetIndex = row * targetStride + targetOffset;

						lineStart = sourceOffset + abov * row;
						column = 0;
						while (column < width)
							{
							value = source[lineStart + column];
							target[targetIndex++] = value;
							target[targetIndex++] = value;
							target[targetIndex++] = value;
							target[targetIndex++] = byte.MaxValue;
							column++;
							}
						}
					}
				}
