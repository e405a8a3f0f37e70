internal sealed class lah : GrayscaleConverterBase
		{
		public lah()
			{
			}

		/// <summary>
		/// Expands each grey byte into a triple with the two chroma bytes held at the neutral value
		/// 128. The whole source array is read, regardless of offset or size.
		/// </summary>
		protected override void __ncf787464dc9735b8d28e5265(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
			{
			int targetIndex = 0, sourceIndex = 0;
			while (sourceIndex < source.Length)
				{
				target[targetIndex++] = source[sourceIndex];
				target[targetIndex++] = 128;
				target[targetIndex++] = 128;
				sourceIndex++;
				}
			}
		}
