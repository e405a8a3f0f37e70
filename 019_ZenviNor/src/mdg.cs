/// <summary>
/// Reverses the byte order of each 3-byte pixel, writing the third byte first. Source rows are bqpo
/// bytes apart and target rows are targetStride apart.
/// </summary>
internal sealed class mdg : ColorConverterBase
	{
	public mdg()
		{
		}

	protected override void __ncf787464dc9735b8d28e5265(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
		{
		int lineStart, targetIndex, sourceIndex, column, row;
		row = 0;
		while (row < height)
			{
			targetIndex = row * targetStride + targetOffset;
			lineStart = sourceOffset + bqpo * row;
			sourceIndex = lineStart;
			column = 0;
			while (column < width)
				{
				byte first = source[sourceIndex++], second = source[sourceIndex++], third = source[sourceIndex++];
				target[targetIndex++] = third;
				target[targetIndex++] = second;
				target[targetIndex++] = first;
				column++;
				}
			row++;
			}
		}
	}
