internal sealed class lch : ColorConverterBase
			{
			public lch()
				{
				}

			/// <summary>
			/// Turns each grey byte into a grey/alpha pair with full opacity, covering the whole
			/// source array.
			/// </summary>
			protected override void __ncf787464dc9735b8d28e5265(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
				{
				int targetIndex = 0, sourceIndex = 0;
				while (sourceIndex < source.Length)
					{
					target[targetIndex] = source[sourceIndex];
					target[targetIndex + 1] = 255;
					targetIndex += 2;
					sourceIndex++;
					}
				}
			}
