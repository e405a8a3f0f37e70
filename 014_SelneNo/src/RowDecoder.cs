/// <summary>
/// For a row index within ChannelShifts, ORs an inverted 8-bit alpha, taken from consecutive
/// big-endian 16-bit samples starting at x, into bitmapWidth ints of row at that channel's shift.
/// </summary>
[Tag]
internal sealed class RowDecoder : ArgbToCmykConverter, IIntBlockWriter
{
	public void WriteIntBlock(int rowIndex, int[] row, int offset, int bitmapWidth, byte[] histChunkData, int x, int j)
	{
		if (rowIndex >= 0 && rowIndex < ArgbToCmykConverter.ChannelShifts.Length)
		{
			var shift = ArgbToCmykConverter.ChannelShifts[rowIndex];
			for (var i = 0; i < bitmapWidth; i++)
			{
				var hist = ByteOrderConverter.ReadUInt16BigEndian(histChunkData, x);
				// Scales 16 bits down to 8 with rounding, then inverts: 65535 gives alpha 0, and 0
				// gives 255.
				var histAlpha = (byte)(255 - (byte)((double)hist / 257 + 0.5));

				var foo = row[offset];
				foo |= histAlpha << shift;
				row[offset++] = foo;

				x += 2;
			}
		}
	}
}
