/*
 * Builds a kind-128 record with an 8-byte payload; setters write 16-bit words at offsets 0 and 2,
 * in platform byte order, and bytes at 4 and 6.
 */
using System;

internal sealed class PacketHeader : PayloadRecord
{
	internal PacketHeader()
	{
		SetKind(128);
		SetSize(8);
		payload = new byte[8];
	}

	internal void SetSecondWord(ushort value)
	{
		Array.Copy(BitConverter.GetBytes(value), 0, payload, 2, 2);
	}

	internal void SetTrailingByte(byte value)
	{
		payload[6] = value;
	}

	internal void SetFirstWord(ushort value)
	{
		Array.Copy(BitConverter.GetBytes(value), 0, payload, 0, 2);
	}

	internal void SetLeadingByte(byte value)
	{
		payload[4] = value;
	}
}
