/*
 * Builds a fixed 10-byte payload for record kind 253: id at bytes 0-1, the flag's low byte at byte
 * 2, byte 3 left zero, index at bytes 4-5 and position at bytes 6-9, in BitConverter byte order.
 */
using System;

internal sealed class RecordHeader7 : PayloadRecord
{
	internal RecordHeader7(ushort recordId, ushort flag, ushort index, uint position)
	{
		SetKind(253);
		SetSize(10);
		payload = new byte[10];
		Array.Copy(BitConverter.GetBytes(recordId), 0, payload, 0, 2);
		payload[2] = (byte)flag;
		Array.Copy(BitConverter.GetBytes(index), 0, payload, 4, 2);
		Array.Copy(BitConverter.GetBytes(position), 0, payload, 6, 4);
	}
}
