/// <summary>
/// Maps 4-byte pixels to 3 bytes through fixed-point lookup tables in aqxd, skipping each pixel's
/// fourth byte.
/// </summary>
internal sealed class mde : RgbConverterBase
				{
				public mde()
					{
					}

				protected override void __ncf787464dc9735b8d28e5265(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
					{
					int targetIndex;
					int lineStart;
					byte first, second, third;
					int row = 0;
					while (row < height)
						{
						int sourceIndex;
						lineStart = sourceOffset + bqpo * row;
						targetIndex = row * targetStride + targetOffset;

						sourceIndex = lineStart;
						int column = 0;
						while (column < width)
							{
							first = source[sourceIndex++];
							second = source[sourceIndex++];
							third = source[sourceIndex++];
							sourceIndex++;

							// Each output adds one entry per input from the 256-entry blocks of
							// aqxd, with the third input in the lowest block. It then drops 16
							// fraction bits, so a sum of 0x800000 gives 128.
							target[targetIndex++] =
								(byte)((aqxd[third] + aqxd[second + 256] + aqxd[first + 512]) >> 16);
							target[targetIndex++] =
								(byte)((aqxd[third + 768] + aqxd[second + 1024] +
								        aqxd[first + 1280]) >> 16);
							target[targetIndex++] =
								(byte)((aqxd[third + 1280] + aqxd[second + 1536] +
								        aqxd[first + 1792]) >> 16);
							column++;
							}
						row++;
						}
					}
				}
