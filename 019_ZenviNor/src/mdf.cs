/// <summary>
/// Turns 4-byte blue, green, red, alpha pixels into 2-byte pairs: luminance, then the unchanged
/// alpha.
/// </summary>
internal sealed class mdf : ColorConverterBase
	{
	public mdf()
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
				byte blue = source[sourceIndex++], green = source[sourceIndex++], red = source[sourceIndex++], alpha = source[sourceIndex++];
				// The Rec. 709 weights sum to 1. The result is truncated, not rounded, so a grey
				// input can land one below its own level.
				target[targetIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
				target[targetIndex++] = alpha;
				column++;
				}
			row++;
			}
		}
	}
