/// <summary>
/// Represents an implementation of the color to grayscale converter.
/// </summary>
internal sealed class GrayscaleConverter2 : IBlockReader
{
	public GrayscaleConverter2()
	{
	}

	/// <summary>Converts color of the source color array into the byte image array.</summary>
	/// <param name="scanLine">Byte count of source array.</param>
	/// <param name="argbSource">Source color array.</param>
	/// <param name="sourceStart">Start position in source array.</param>
	/// <param name="count">Count of color to convert.</param>
	/// <param name="target">Target array.</param>
	/// <param name="setPosition">Offset to write converted color.</param>
	/// <param name="startPosition">Start position in source array.</param>
	public void ReadBlock(int scanLine, int[] argbSource, long sourceStart, long count, ChunkedByteArray target, long setPosition, long startPosition)
	{
		for (int i = 0; (long)i < count; i++)
		{
			int argb = argbSource[sourceStart++];
			int red = (argb >> 16) & 0xFF;
			int green = (argb >> 8) & 0xFF;
			int blue = argb & 0xFF;
			// Luma weights sum to 1 and adding 0.5 rounds to nearest. Example: pure red 255 gives
			// 76. Alpha is ignored.
			byte gray = (byte)(0.2989 * (double)red + 0.587 * (double)green + 0.114 * (double)blue + 0.5);
			target[setPosition++] = gray;
		}
	}
}
