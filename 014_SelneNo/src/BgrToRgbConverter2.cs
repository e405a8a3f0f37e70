/// <summary>
/// Copies rowCount rows of width three-byte pixels and swaps the first and third byte of each
/// pixel. Source rows advance by bjjh bytes and destination rows by destinationStride.
/// </summary>
internal sealed class BgrToRgbConverter2 : RowConverterBase
{
	protected override void SwapRedBlueRows(byte[] source, int sourceOffset, int sourceLength, int width, int rowCount, byte[] destination, int destinationOffset, int destinationStride)
	{
		int destinationIndex, sourceIndex, row, column;
		// The source stride comes from bjjh, not from width, so any bytes past width * 3 in a
		// source row are skipped.
		int sourceStride = bjjh;

		for (row = 0; row < rowCount; row++)
		{
			int rowStart = sourceOffset + sourceStride * row;
			destinationIndex = row * destinationStride + destinationOffset;
			sourceIndex = rowStart;

			for (column = 0; column < width; column++)
			{
				byte first = source[sourceIndex++];
				byte second = source[sourceIndex++];
				byte third = source[sourceIndex++];
				destination[destinationIndex++] = third;
				destination[destinationIndex++] = second;
				destination[destinationIndex++] = first;
			}
		}
	}
}
