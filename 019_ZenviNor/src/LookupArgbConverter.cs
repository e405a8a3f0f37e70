/// <summary>
/// Converts three-byte pixels, read as Y, Cb and Cr, into four-byte pixels using the
/// ColorLookupBase tables and a clamp table from ColorLookupTables. Each of the first three output
/// bytes is the clamp-table entry at clampOffset plus Y plus a table value. That value is taken
/// from bkmf by Cr for the first byte, from bkmd and bkme combined through BitMath.dzsz for the
/// second, and from bkmc by Cb for the third; the fourth byte is 255.
/// </summary>
internal sealed class LookupArgbConverter : ColorLookupBase
{
	public LookupArgbConverter()
	{
	}

	protected override void ConvertLookupArgb(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int clampOffset = ColorLookupTables.chqe();
		byte[] clampTable = ColorLookupTables.chqg();
		for (int row = 0; row < height; row++)
		{
			int src = sourceOffset + bdda * row;
			int dst = destinationOffset + destinationStride * row;
			for (int column = 0; column < width; column++)
			{
				byte y = source[src++];
				byte cb = source[src++];
				byte cr = source[src++];
				destination[dst++] = clampTable[clampOffset + (int)y + (int)ColorLookupBase.bkmf[(int)cr]];
				destination[dst++] = clampTable[clampOffset + (int)y + BitMath.dzsz(ColorLookupBase.bkmd[(int)cb] + ColorLookupBase.bkme[(int)cr], 16)];
				destination[dst++] = clampTable[clampOffset + (int)y + (int)ColorLookupBase.bkmc[(int)cb]];
				destination[dst++] = byte.MaxValue;
			}
		}
	}
}
