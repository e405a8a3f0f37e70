using System;

internal sealed class lrx : ColorConverterBase
	{
	public lrx()
		{
		}

	/// <summary>
	/// Truncates each 4-byte float in the whole source array to a byte; values outside 0–255 are
	/// not clamped.
	/// </summary>
	protected override void __ncf787464dc9735b8d28e5265(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
		{
		int targetIndex = 0, sourceIndex = 0;
		while (sourceIndex < source.Length)
			{
			target[targetIndex++] = (byte)BitConverter.ToSingle(source, sourceIndex);
			sourceIndex += 4;
			}
		}
	}
