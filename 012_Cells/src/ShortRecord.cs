/*
 * A kind-22 record whose two-byte payload SetValue fills from a ushort in machine byte order.
 */
using System;

internal sealed class ShortRecord : PayloadRecord
{
	internal ShortRecord()
	{
		SetKind(22);
		SetSize(2);
		payload = new byte[2];
	}

	internal void SetValue(ushort value)
	{
		Array.Copy(BitConverter.GetBytes(value), 0, payload, 0, 2);
	}
}
