/// <summary>
/// Turns 3-byte B,G,R pixels into one gray byte per pixel, computed as 0.2126·R + 0.7152·G +
/// 0.0722·B and truncated by the byte cast. For example, pure red 255 gives 54.213, which becomes
/// 54. Source rows step by the inherited TargetStride, and destination rows step by
/// destinationStride.
/// </summary>
internal sealed class BgrToGrayConverter2 : PixelRowWriter
{
	protected sealed override void ConvertRows23(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int target;
		for (int row = 0; row < height; row++)
		{
			int rowStart = sourceOffset + TargetStride * row;
			int targetStart = row * destinationStride + destinationOffset;
			target = targetStart;
			int position = rowStart;
			for (int column = 0; column < width; column++)
			{
				byte blue = source[position++];
				byte green = source[position++];
				byte red = source[position++];
				destination[target++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
			}
		}
	}
}
