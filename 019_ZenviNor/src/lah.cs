internal sealed class lah : GrayscaleConverterBase
		{
		public lah()
			{
			}

		/// <summary>
		/// Expands each grey byte into a triple with the two chroma bytes held at the neutral value
		/// 128. Width bytes of each of the height source rows are read.
		/// </summary>
		protected override void __ncf787464dc9735b8d28e5265(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
			{
			for (int row = 0; row < height; row++)
				{
				int targetIndex = row * targetStride + targetOffset, sourceIndex = sourceOffset + abov * row;
				for (int x = 0; x < width; x++)
					{
					target[targetIndex++] = source[sourceIndex];
					target[targetIndex++] = 128;
					target[targetIndex++] = 128;
					sourceIndex++;
					}
				}
			}
		}
