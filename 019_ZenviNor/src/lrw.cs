/// <summary>
/// Keeps only the first byte of each 3-byte source pixel and writes one byte per pixel. Source rows
/// are bqpo bytes apart and target rows are targetStride apart.
/// </summary>
internal sealed class lrw : ColorConverterBase
	{
	public lrw()
		{
		}

	protected override void __ncf787464dc9735b8d28e5265(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
		{
		int column;
		for (var row = 0; row < height; row++)
			{
			int sourceIndex, targetIndex;
			sourceIndex = sourceOffset + bqpo * row;
			targetIndex = row * targetStride + targetOffset;

			for (column = 0; column < width; column++)
				{
				var value = source[sourceIndex++];
				sourceIndex += 2; // skip the other two bytes.

				target[targetIndex++] = value;
				}
			}
		}
	}
