internal sealed class lch : ColorConverterBase
			{
			public lch()
				{
				}

			/// <summary>
			/// Turns each grey byte into a grey/alpha pair with full opacity; each row is read at the
			/// source offset and stride and written at the target offset and stride.
			/// </summary>
			protected override void __ncf787464dc9735b8d28e5265(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
				{
				for (int row = 0; row < height; row++)
					{
					int targetIndex = row * targetStride + targetOffset, sourceIndex = sourceOffset + bqpo * row;
					for (int column = 0; column < width; column++)
						{
						target[targetIndex] = source[sourceIndex];
						target[targetIndex + 1] = 255;
						targetIndex += 2;
						sourceIndex++;
						}
					}
				}
			}
