/*
 * Record of kind 85 whose two-byte payload is one ushort in BitConverter byte order.
 */
using System;

internal sealed class UInt16Message : PayloadRecord
{
	internal UInt16Message(ushort value)
	{
		SetKind(85);
		SetSize(2);
		payload = BitConverter.GetBytes(value);
	}
}
