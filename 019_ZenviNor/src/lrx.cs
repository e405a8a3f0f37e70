using System;

internal sealed class lrx : ColorConverterBase
	{
	public lrx()
		{
		}

	/// <summary>
	/// Truncates each 4-byte float of the rows, read from sourceOffset and the source row stride,
	/// to a byte written at targetOffset and targetStride; values outside 0–255 are not clamped.
	/// </summary>
	protected override void __ncf787464dc9735b8d28e5265(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
		{
		for (int row = 0; row < height; row++)
			{
			int targetIndex = row * targetStride + targetOffset, sourceIndex = sourceOffset + bqpo * row;
			for (int x = 0; x < width; x++)
				{
				target[targetIndex++] = (byte)BitConverter.ToSingle(source, sourceIndex);
				sourceIndex += 4;
				}
			}
		}
	}
