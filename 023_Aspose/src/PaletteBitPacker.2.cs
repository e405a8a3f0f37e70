/*
 * Lazily packs palette indices one row at a time and yields the shared bit buffer after each row.
 */
using System.Collections.Generic;

internal sealed partial class PaletteBitPacker : ByteSink
{
	private IEnumerable<byte[]> SplitRows(IntRect rect, byte[] indices)
	{
		BitBuffer buffer = bitBuffer;
		for (int i = 0; i < rect.GetHeight(); i++)
		{
			// Indices are row-major: row 2 of width 4 starts at 8.
			int offset = i * rect.GetWidth();
			for (int j = 0; j < rect.GetWidth(); j++)
			{
				WriteBits(ScaleIndex(indices[offset + j]), (int)header.GetBitsPerIndex(), buffer);
			}
			FlushBits(buffer);
			buffer.Reset();
			yield return buffer.GetBuffer();
		}
	}
}
