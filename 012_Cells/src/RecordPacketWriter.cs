/*
 * Writes a kind-239 record that lists the cell ranges from a BlockHeader2. The record has a 4-byte
 * header, then baxv, baxu and the range count, then 8 bytes per range. When the ranges do not fit
 * in one buffer, each full buffer is emitted and the later parts go out under kind 60.
 */
using System;

internal sealed class RecordPacketWriter : PayloadRecord
{
	internal RecordPacketWriter()
	{
		this.SetKind(239);
	}

	internal void WriteRecords(BlockHeader2 header, ByteSink2 sink)
	{
		// Six header bytes plus 8 per range: 3 ranges give size 30, a 34-byte buffer, and a final
		// length field of 30.
		int size = 6 + header.baxw.Count * 8;
		// Above 8224 the buffer is fixed at 8228 and SetSize is not called. With 1100 ranges, 1027
		// fit (position 8226, length 8222) before the first flush, and the remaining 73 follow
		// with a length of 584.
		if (size > 8224)
		{
			this.payload = new byte[8228];
		}
		else
		{
			this.SetSize((short)size);
			this.payload = new byte[size + 4];
		}
		this.payload[0] = (byte)this.GetKind();
		int position = 4;
		Array.Copy(BitConverter.GetBytes(header.baxv), 0, this.payload, position, 2);
		this.payload[position + 2] = header.baxu;
		// Skips bytes 4 to 7: baxv is in bytes 4-5, baxu in byte 6, and byte 7 stays zero.
		position += 4;
		Array.Copy(BitConverter.GetBytes(header.baxw.Count), 0, this.payload, position, 2);
		position += 2;
		for (int i = 0; i < header.baxw.Count; i++)
		{
			if (position + 8 > this.payload.Length)
			{
				// Each flushed chunk gets its own length in bytes 2-3 before sink.bucc sends its
				// first position bytes.
				Array.Copy(BitConverter.GetBytes(position - 4), 0, this.payload, 2, 2);
				sink.bucc(this.payload, position);
				this.payload[0] = 60;
				position = 4;
			}
			CellRange6 range = (CellRange6)header.baxw[i];
			Array.Copy(BitConverter.GetBytes(range.bhlw), 0, this.payload, position, 2);
			Array.Copy(BitConverter.GetBytes(range.bhlx), 0, this.payload, position + 2, 2);
			Array.Copy(BitConverter.GetBytes(range.bhly), 0, this.payload, position + 4, 2);
			Array.Copy(BitConverter.GetBytes(range.bhlz), 0, this.payload, position + 6, 2);
			position += 8;
		}
		Array.Copy(BitConverter.GetBytes(position - 4), 0, this.payload, 2, 2);
		sink.bucc(this.payload, position);
	}
}
