/*
 * Serializes hub.items into the body of a record with type code 411. After the header from
 * HeaderWriter4.xex come a 16-byte field, an 8-byte timestamp, and fields of 2, 4 and 4 bytes.
 * Then follow the two arrays written by cagq, a count with 2-byte indices, and optionally a count
 * with 4-byte offsets. BitConverter writes each number in the machine's byte order.
 */
using System;

internal sealed class RecordItem : RecordBase3
{
	internal RecordItem(ListenerHub hub)
	{
		typeCode = 411;
		// Sized as 64 bytes plus two bytes per element of each array, and four per element of Offsets.
		byte[] array = new byte[64 + hub.items.bget.Length * 2 + hub.items.bgex.Length * 2 + hub.items.Indices.Length * 2 + ((hub.items.Offsets != null) ? (hub.items.Offsets.Length * 4) : 0)];
		bodyBytes = array;
		HeaderWriter4 writer = new HeaderWriter4(hub);
		int offset = writer.xex(array);
		Array.Copy(hub.items.bgep, 0, array, offset, 16);
		offset += 16;
		// The return value of cagq is ignored here, and the offset moves past the timestamp's 8
		// bytes explicitly.
		cagq(hub.items.Timestamp, offset);
		offset += 8;
		Array.Copy(BitConverter.GetBytes(hub.items.bges), 0, array, offset, 2);
		offset += 2;
		Array.Copy(BitConverter.GetBytes(hub.items.bger), 0, array, offset, 4);
		offset += 4;
		Array.Copy(BitConverter.GetBytes(hub.items.Offset), 0, array, offset, 4);
		offset += 4;
		offset = cagq(hub.items.bget, offset);
		offset = cagq(hub.items.bgex, offset);
		int count = hub.items.Indices.Length;
		Array.Copy(BitConverter.GetBytes(count), 0, array, offset, 4);
		offset += 4;
		for (int i = 0; i < count; i++)
		{
			Array.Copy(BitConverter.GetBytes(hub.items.Indices[i]), 0, array, offset, 2);
			offset += 2;
		}
		if (hub.items.Offsets == null)
		{
			// Without offsets no count is written, and the four bytes skipped here stay zero from
			// the allocation.
			offset += 4;
			return;
		}
		count = hub.items.Offsets.Length;
		Array.Copy(BitConverter.GetBytes(count), 0, array, offset, 4);
		offset += 4;
		for (int i = 0; i < count; i++)
		{
			Array.Copy(BitConverter.GetBytes(hub.items.Offsets[i]), 0, array, offset, 4);
			offset += 4;
		}
	}
}
